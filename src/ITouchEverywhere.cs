/*
 * Contract for objects that receive every AbstractedTouch and expose their GameObject.
 */
using UnityEngine;

public interface ITouchEverywhere
{
	bool OnTouch(AbstractedTouch touch);
	
	GameObject GetGameObject();
}
