/*
 * Base for steering behaviours outside MonoBehaviour: subclasses set name and priority through
 * steerInit, since the public setters do nothing, and init runs only on the first gameObject
 * assignment.
 */
using UnityEngine;

public abstract class SteeringControl
{
	GameObject _gameObject;

	protected int _priority = 0;

	protected string _name="-NOT SET-";

	public string name{
		get{return _name;}
		private set{}
	}

	public int priority{
		get{return _priority;}
		private set{}
	}

	public virtual void step(){

	}

	protected virtual void init(){

	}

	protected void steerInit(string name, int priority){
		_name = name;
		_priority = priority;
	}

	public GameObject gameObject{
		get{ return _gameObject;}
		set{
			if (_gameObject == null){
				_gameObject = value;
				init();
			} else
				_gameObject = value;
		}
	}


}
