using UnityEngine;
using Core.MVC;

public class MagicBall : MonoBehaviour {

	public ParticleSystem particle;
	
	private int _demage;

	/// <summary>
	/// The ball starts hidden at its parent's origin, and Move is what activates it.
	/// </summary>
	public void Init(int demage)
	{
		_demage = demage;
		gameObject.SetActive(false);
		transform.localPosition = Vector3.zero;
	}

	public void Move(Vector3 velocity, float lifeTime)
	{
		gameObject.SetActive(true);
		rigidbody.velocity = velocity;
		Invoke("Disappear", lifeTime);
	}

	public void OnTriggerEnter(Collider other)
	{
		// The hit collider's parent must carry a View, whose model is sent along with the damage.
		NotifyManager.RaiseEvent(EventTypes.MagicAttack, new object[] {other.transform.parent.GetComponent<View>().MyModel, _demage});
	}

	/// <summary>
	/// Stops motion and particles and hides the ball, so it hits nothing more until the next Move.
	/// </summary>
	public void Disappear()
	{
		rigidbody.velocity = Vector3.zero;
		particle.Stop();
		gameObject.SetActive(false);
	}
}
