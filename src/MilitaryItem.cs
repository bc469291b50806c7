/*
 * Holds icon and count widget references; Start and Update are empty.
 */
using UnityEngine;
public class MilitaryItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel count;

    void Start()
    {
    }

    void Update()
    {
    }

   
}
