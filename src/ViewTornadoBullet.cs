/*
 * Replaces the fire shot's damage with a push. Each unit with a View on layer 10 that lies in the
 * lower or middle ray is moved along the flight direction. The push covers the shot's full path
 * length, cut short by any layer 16 or 17 obstacle ahead of the unit. The unit then gets a damage
 * event if the model's damage is positive, and a repel event carrying the push distance and
 * direction.
 */
using UnityEngine;
using System.Collections.Generic;
using Core.MVC;
using Core.Asset;

public class ViewTornadoBullet : ViewFireBullet
{
	public override void OnHitTarget(float distance)
	{
		if(distance <= 0)
		{
			return;
		}
		
		// A collider crossed by both rays is pushed and hit once a frame.
		List<Collider> colliderHurted = new List<Collider>();
		RaycastHit[] hits = Physics.RaycastAll(_endPos,Vector3.right * _direction, distance, 1 << 10);
		for( int n=0;n<hits.Length;n++)
		{
			View hitView = hits[n].transform.gameObject.transform.GetComponent<View>();
			if(hitView == null || colliderHurted.Contains(hits[n].collider))
			{
				continue;
			}
			colliderHurted.Add(hits[n].collider);
			Model hitTarget = hits[n].transform.gameObject.transform.GetComponent<View>().MyModel;

			// The push length starts as the shot's whole path length, not as the distance flown so
			// far.
			float repelDis = _distance;
			Vector3 endPos = hits[n].transform.position + Vector3.right * _direction * repelDis;
			RaycastHit hitWall;
			// Casts from the unit itself toward the push direction. Example: unit x 5, direction
			// 1, length 8 gives x 13; an obstacle at x 9 cuts it to 4 - 1 = 3, so the unit ends at
			// x 8.
			if(Physics.Raycast(hits[n].transform.position, Vector3.right * _direction, out hitWall, _distance, (1 << 16) | (1 << 17)))
			{
				repelDis = Vector3.Distance(hitWall.point,hits[n].transform.position) - 1f;
				endPos = hits[n].transform.position + Vector3.right * _direction * repelDis;
				// The clamp keeps the unit at least one unit short of the obstacle's hit point on
				// its own side.
				if(_direction == -1)
				{
					if(endPos.x < (hitWall.point.x + 1))
					{
						endPos.x = hitWall.point.x + 1;
					}
				}
				else if(_direction == 1)
				{
					if(endPos.x > (hitWall.point.x - 1))
					{
						endPos.x = hitWall.point.x - 1;
					}
				}
			}
			
			// The unit is moved here directly; the repel event below only reports the distance and
			// direction.
			hits[n].transform.position = endPos;

			if(((ModelBullet)_myModel).damage > 0)
			{
				Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,hitTarget,((ModelBullet)_myModel).damage);
			}
			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitBeRepel, hitTarget, repelDis, _direction);
		}
		
		hits = Physics.RaycastAll(_middlePos,Vector3.right * _direction, distance, 1 << 10);
		for( int n=0;n<hits.Length;n++)
		{
			View hitView = hits[n].transform.gameObject.transform.GetComponent<View>();
			if(hitView == null || colliderHurted.Contains(hits[n].collider))
			{
				continue;
			}
			colliderHurted.Add(hits[n].collider);
			Model hitTarget = hits[n].transform.gameObject.transform.GetComponent<View>().MyModel;
			
			float repelDis = _distance;
			Vector3 endPos = hits[n].transform.position + Vector3.right * _direction * repelDis;
			RaycastHit hitWall;
			if(Physics.Raycast(hits[n].transform.position, Vector3.right * _direction, out hitWall, _distance, (1 << 16) | (1 << 17)))
			{
				repelDis = Vector3.Distance(hitWall.point,hits[n].transform.position) - 1f;
				endPos = hits[n].transform.position + Vector3.right * _direction * repelDis;
				if(_direction == -1)
				{
					if(endPos.x < (hitWall.point.x + 1))
					{
						endPos.x = hitWall.point.x + 1;
					}
				}
				else if(_direction == 1)
				{
					if(endPos.x > (hitWall.point.x - 1))
					{
						endPos.x = hitWall.point.x - 1;
					}
				}
			}

			hits[n].transform.position = endPos;

				
			if(((ModelBullet)_myModel).damage > 0)
			{
				Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitBeAttacked,hitTarget,((ModelBullet)_myModel).damage);
			}
			Core.MVC.NotifyManager.RaiseEvent(EventTypes.UnitBeRepel, hitTarget, repelDis, _direction);
		}
		
		
	}
}
