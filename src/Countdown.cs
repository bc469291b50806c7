/*
 * Runs a once-per-second countdown, shown as a number and a radial fill that shifts from green to
 * yellow to red, and raises TimeOut when it reaches zero.
 */
using UnityEngine;
using System.Collections;
using Core.MVC;

public class Countdown : MonoBehaviour
{
    public UILabel lblNum;
    public UISprite spTime;

    int totalTime;
    int leftTime;

    public void StartCount(int totalTime)
    {
        this.leftTime = totalTime;
        this.totalTime = totalTime;
        spTime.fillAmount = 1;
        spTime.color = Color.green;
        SetNum(leftTime);
        // If totalTime is 0 or less, the loop never runs and TimeOut is raised at once.
        StartCoroutine(Counting());
    }
	
	private IEnumerator Counting()
	{
        while (leftTime > 0)
        {

            yield return new WaitForSeconds(1f);
            leftTime--;

            // With a total of 10, four seconds left gives 0.4, so the fill turns yellow; one
            // second left gives 0.1, so it turns red. The colour never returns to green during a
            // run.
            float surplustime = (float)leftTime / (float)totalTime;
            spTime.fillAmount = surplustime;
            if (surplustime < 0.2f)
            {
                spTime.color = Color.red;
            }
            else if (surplustime < 0.5f)
            {
                spTime.color = Color.yellow;
            }
            SetNum(leftTime);
        }
        NotifyManager.RaiseEvent(EventTypes.TimeOut);
	}

    void SetNum(int num)
    {
        lblNum.text = num.ToString();
    }

    void OnDestroy()
    {
        Destroy(gameObject);
    }
}
