/*
 * Sets up an Archibald tower: after the base setup, its core is initialised from the defense
 * model's core and given the Archibald search and attack components found on the core's game
 * object.
 */
using UnityEngine;
using Core.Asset;

public class ArchibaldTower : ViewDefense {

	// Use this for initialization
    public override void Init(Core.MVC.Model model)
    {
        base.Init(model);
        theCore.Init((model as ModelDefense).theCore);
        DefenseAIArchibaldSearch aiSearch = theCore.gameObject.Get<DefenseAIArchibaldSearch>();
        DefenseAIArchibaldAttack aiAttack = theCore.gameObject.Get<DefenseAIArchibaldAttack>();
        theCore.InitAI(aiSearch, aiAttack);
    }
	
}
