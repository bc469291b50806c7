/*
 * Declares a unit model type that adds nothing to ModelUnit.
 */
using UnityEngine;
using Core.MVC;

public class ModelPenguinWarrior : ModelUnit
{
	public ModelPenguinWarrior()
	{

	}
}
