/*
 * Keeps the HUD multiplier number and its row of step markers in line with PointManager's
 * multiplier events, with particles and sound on gains and losses. Drops and same-level changes
 * update the text and markers at once. A rise runs the HandleUpgrade animation instead. While that
 * animation runs, further events only record the newest multiplier and steps, and the animation
 * shows them when it finishes. At multiplier 1 the number and the x are hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HUDMultiplierUpdater : MonoBehaviour
{
	public TextMesh multiplier;

	public TextMesh multiplierX;

	public ParticleSystem comboUpSfx;

	public ParticleSystem comboDownSfx;

	private int currentMultiplier = 1;

	private Color32 redCol = new Color32(208, 52, 70, 255);

	public List<HUDSequenceItem> multiplierCountUps = new List<HUDSequenceItem>();

	private bool currentlyUpgrading;

	private int currentStep;

	private void Start()
	{
		PointManager.onMultiplierChanged += OnMultiplierChanged;
	}

	private void OnDestroy()
	{
		PointManager.onMultiplierChanged -= OnMultiplierChanged;
	}

	private void PlayComboUpSfx()
	{
		if (comboUpSfx != null)
		{
			comboUpSfx.gameObject.SetActive(true);
			comboUpSfx.Play();
		}
		SoundManager.PlaySfx("game_player_combo_up");
	}

	private void PlayComboDownSfx(bool lostMultiplier)
	{
		if (comboDownSfx != null)
		{
			comboDownSfx.gameObject.SetActive(true);
			comboDownSfx.Play();
		}
		if (lostMultiplier)
		{
			SoundManager.PlaySfx("game_player_combo_down");
		}
	}

	private void OnMultiplierChanged(int multiplier, int steps)
	{
		if (!currentlyUpgrading)
		{
			// A lower multiplier plays the loss sound. Steps falling while at x1 (for example 3 to
			// 0) only play the particles.
			if (currentMultiplier > multiplier || (multiplier == 1 && currentStep > steps))
			{
				if (currentMultiplier > multiplier)
				{
					PlayComboDownSfx(lostMultiplier: true);
				}
				else
				{
					PlayComboDownSfx(lostMultiplier: false);
				}
			}
			if (multiplier == 1)
			{
				this.multiplier.text = string.Empty;
				multiplierX.text = string.Empty;
				MarkMultiplierSteps(steps);
			}
			else if (currentMultiplier >= multiplier)
			{
				multiplierX.text = "x";
				this.multiplier.text = multiplier.ToString();
				MarkMultiplierSteps(steps);
			}
			else
			{
				StartCoroutine(HandleUpgrade());
			}
		}
		// These are recorded even during an upgrade, so HandleUpgrade ends on the latest state.
		currentMultiplier = multiplier;
		currentStep = steps;
	}

	private void MarkMultiplierSteps(int amount)
	{
		// Markers below amount light up and the rest go dark: amount 3 lights items 0 to 2, and an
		// amount larger than the list lights them all.
		for (int i = 0; i < multiplierCountUps.Count; i++)
		{
			if (i < amount)
			{
				multiplierCountUps[i].Activate();
			}
			else
			{
				multiplierCountUps[i].Deactivate();
			}
		}
	}

	private IEnumerator HandleUpgrade()
	{
		currentlyUpgrading = true;
		// Lights the first five markers and darkens any past index 4 before the red sweep.
		MarkMultiplierSteps(5);
		// The first marker's color is the one later restored on every marker, so the list needs at
		// least one item.
		Color origColor = multiplierCountUps[0].GetComponent<Renderer>().material.color;
		foreach (HUDSequenceItem item in multiplierCountUps)
		{
			item.GetComponent<Renderer>().material.color = redCol;
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(0.2f);
		Color origTextColor = multiplier.GetComponent<Renderer>().material.color;
		multiplier.GetComponent<Renderer>().material.color = redCol;
		Color origXColor = multiplierX.GetComponent<Renderer>().material.color;
		multiplierX.GetComponent<Renderer>().material.color = redCol;
		// Resets the markers from last to first, 0.05 s apart, restoring the color and darkening
		// each one.
		for (int i = multiplierCountUps.Count - 1; i >= 0; i--)
		{
			HUDSequenceItem countUp = multiplierCountUps[i];
			countUp.GetComponent<Renderer>().material.color = origColor;
			countUp.Deactivate();
			yield return new WaitForSeconds(0.05f);
		}
		yield return new WaitForSeconds(0.2f);
		multiplier.GetComponent<Renderer>().material.color = origTextColor;
		multiplierX.GetComponent<Renderer>().material.color = origXColor;
		// The final display uses the latest value, including changes that arrived during the
		// animation; a fall back to 1 shows no number and plays the loss instead.
		if (currentMultiplier == 1)
		{
			multiplier.text = string.Empty;
			multiplierX.text = string.Empty;
			PlayComboDownSfx(lostMultiplier: true);
		}
		else
		{
			multiplier.text = currentMultiplier.ToString();
			multiplierX.text = "x";
			PlayComboUpSfx();
		}
		MarkMultiplierSteps(currentStep);
		currentlyUpgrading = false;
	}
}
