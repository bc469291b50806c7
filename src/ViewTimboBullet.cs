/*
 * Replaces the fire shot's damage with a movement-stop effect, raising UnitStopMove with the
 * model's param2 for each unit with a View on layer 10. It casts two rays, one from the lower
 * origin and one from the middle origin. A unit crossed by both rays receives the event once from
 * each ray, and the events repeat on every frame of flight.
 */
using UnityEngine;
using Core.MVC;
using Core.Asset;

public class ViewTimboBullet : ViewFireBullet
{
	public override void OnHitTarget(float distance)
	{
		if(distance <= 0)
		{
			return;
		}
		
		RaycastHit[] hits = Physics.RaycastAll(_endPos,Vector3.right * _direction, distance, 1 << 10);
		for( int n=0;n<hits.Length;n++)
		{
			View hitView = hits[n].transform.gameObject.transform.GetComponent<View>();
			if(hitView == null)
			{
				continue;
			}
			Model hitTarget = hits[n].transform.gameObject.transform.GetComponent<View>().MyModel;
			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitStopMove,hitTarget,((ModelBullet)_myModel).param2);
		}
		
		hits = Physics.RaycastAll(_middlePos,Vector3.right * _direction, distance, 1 << 10);
		for( int n=0;n<hits.Length;n++)
		{
			View hitView = hits[n].transform.gameObject.transform.GetComponent<View>();
			if(hitView == null)
			{
				continue;
			}
			Model hitTarget = hits[n].transform.gameObject.transform.GetComponent<View>().MyModel;
			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitStopMove,hitTarget,((ModelBullet)_myModel).param2);
		}
		
		
	}
}
