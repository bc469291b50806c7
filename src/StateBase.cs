/*
 * Do-nothing hooks for states; the state machine sets owner before each Enter.
 */
using UnityEngine;

public class StateBase<T>
{
	public T owner;
	public virtual void Enter(T t ,StateParam param)
	{
	}

	public virtual void Exit(T t)
	{
	}
	
	public virtual void Excute(T t, float deltaTime)
	{
	}
}
