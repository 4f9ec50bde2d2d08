/*
 * Holds a GenderManager.Gender value assigned on a scene object.
 */
using UnityEngine;

public class GameGender : MonoBehaviour
{
	public GenderManager.Gender gender;
}
