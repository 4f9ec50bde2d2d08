using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The looks of the intro's master and pupil and the enemies' tint. Each round moves one colour on
/// in the list, so the last round's pupil colour becomes the master's.
/// </summary>
public class MasterPupilManager : MonoBehaviour {

	public Material masterMaterial;
	public Material pupilMaterial;
	public List<Color> colors = new List<Color> { Color.white };

	public Color weakEnemyColor = Color.white;
	public Color strongEnemyColor = new Color(0.6f, 0.2f, 0.2f);
	public int strongEnemyHitpoints = 5;

	private int colorIndex;

	public static MasterPupilManager Get () {
		return SbManagerProvider.Get<MasterPupilManager>();
	}

	public void AdvanceToNextColor () {
		colorIndex = (colorIndex + 1) % colors.Count;
	}

	public Material GetMasterMaterial () {
		return masterMaterial;
	}

	public Color GetMasterColor () {
		return GetColor(MasterPupilType.Master);
	}

	public Material GetPupilMaterial () {
		return pupilMaterial;
	}

	public Color GetPupilColor () {
		return GetColor(MasterPupilType.Pupil);
	}

	/// <summary>
	/// The master takes the current colour, the pupil the one after it.
	/// </summary>
	private Color GetColor (MasterPupilType type) {
		return colors[(colorIndex + (int)type) % colors.Count];
	}

	/// <summary>
	/// An enemy of one hitpoint is weakEnemyColor, one of strongEnemyHitpoints or more
	/// strongEnemyColor, those between in steps.
	/// </summary>
	public Color GetEnemyColorVariation (int hitpoints) {
		return Color.Lerp(weakEnemyColor, strongEnemyColor, (hitpoints - 1) / (float)(strongEnemyHitpoints - 1));
	}
}
