using UnityEngine;

/// <summary>
/// The genders of the round: the player's (the pupil) and the mentor's (the master). They choose
/// the gendered sounds and intro titles.
/// </summary>
public class GenderManager : MonoBehaviour {

	public enum Gender {
		Male,
		Female
	}

	private Gender playerGender;
	private Gender mentorGender;

	public static GenderManager Get () {
		return SbManagerProvider.Get<GenderManager>();
	}

	/// <summary>
	/// Draws both genders anew for the round, each male or female at even odds.
	/// </summary>
	public void ResetPlayerGender () {
		playerGender = Random.value < 0.5f ? Gender.Male : Gender.Female;
		mentorGender = Random.value < 0.5f ? Gender.Male : Gender.Female;
	}

	public Gender GetPlayerGender () {
		return playerGender;
	}

	public Gender GetMentorGender () {
		return mentorGender;
	}
}
