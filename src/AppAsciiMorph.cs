/*
 * Cycles through a list of ASCII-art screens, morphing each one into the next with moving
 * character particles. Each art is one string of resolutionX characters per row, so index k is row
 * k / resolutionX. NextAsciiArt picks the next art with wrap-around and builds particles from the
 * previous art, or from the current screen on the first run. It then calls SetupMorph, which sends
 * each particle to the nearest free non-space cell of the new art. Update advances the particles.
 * Once all have finished it runs the finish actions a single time and then starts the next morph
 * itself, so the cycle keeps going.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utilities.CameraEffects;
using UnityEngine;

public class AppAsciiMorph : SHGUIview {
	private int currentAsciiArtID;

	public List<string> AsciiArts = new List<string>();

	public List<SHGUImorphparticle> particles;

	private string destinationMorph = string.Empty;

	private string destinationColors = string.Empty;

	private bool[] usedDestinationPositions;

	private AudioSource morphSound;

	public Action OnMorphFinished;

	private List<GoalPosition> goalPositions = new List<GoalPosition>();

	private string previousMorph;

	private bool cleanedUpAfterFinish;

	private bool finished = true;

	public AppAsciiMorph(string[] asciiArts) {
		for (int i = 0; i < asciiArts.Length; i++) {
			// Each name is resolved through SHGUI into padded, centred art, and the arts play in
			// list order.
			AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName(asciiArts[i]));
		}
		Init();
	}

	public AppAsciiMorph() {
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("supersmall"));
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("hotsmall"));
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("Addict"));
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("Dark alley"));
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("Subway station"));
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("Dog"));
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("supersmall"));
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("hotsmall"));
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("Brain"));
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("cubes"));
		AsciiArts.Add(SHGUI.current.GetPaddedAndCenteredAsciiArtByName("tri"));
		Init();
	}

	private void Init() {
		particles = new List<SHGUImorphparticle>();
		SHGUIrect background = new SHGUIrect(0, 0, SHGUI.current.resolutionX, SHGUI.current.resolutionY, '0');
		background.PunchIn();
		AddSubView(background);
		previousMorph = string.Empty;
		allowCursorDraw = false;
		// Starting at −1 makes the first NextAsciiArt select art 0 with an empty previousMorph, so
		// the first particles come from what is already on screen.
		currentAsciiArtID = -1;
		NextAsciiArt();
	}

	public void CreateParticlesFromCurrentView() {
		particles = new List<SHGUImorphparticle>();
		if (previousMorph == string.Empty)
		{
			// First morph: every non-space character on screen becomes a particle, scanned column
			// by column.
			for (int i = 0; i < SHGUI.current.resolutionX; i++)
			{
				for (int j = 0; j < SHGUI.current.resolutionY; j++)
				{
					char pixelFront = SHGUI.current.GetPixelFront(i, j);
					char colorFront = SHGUI.current.GetColorFront(i, j);
					if (pixelFront != ' ')
					{
						SHGUImorphparticle particle = new SHGUImorphparticle(pixelFront, i, j, 'z');
						particle.elapsedTime = -0.5f;
						particle.travelTime = 1.5f;
						particles.Add(particle);
					}
				}
			}
		}
		else
		{
			for (int k = 0; k < previousMorph.Length; k++)
			{
				if (previousMorph[k] != ' ')
				{
					// For example, with resolutionX 80, k = 165 gives row 2 and column 5.
					int row = k / SHGUI.current.resolutionX;
					int column = k - SHGUI.current.resolutionX * row;
					SHGUImorphparticle particle = new SHGUImorphparticle(previousMorph[k], column, row, '3');
					particle.elapsedTime = -0.5f;
					particle.travelTime = 1f;
					particle.GlitchOnTransition = false;
					particle.AfterGlowTime = 0.1f;
					particle.finalColor = '4';
					particles.Add(particle);
				}
			}
		}
		int count = particles.Count;
		int destinationCount = CalculateDestinationParticleCount();
		// When the source has fewer characters than the target, random existing particles are
		// cloned until the counts match. An empty source stays empty.
		if (count < destinationCount && count > 0)
		{
			for (int m = count; m < destinationCount; m++)
			{
				SHGUImorphparticle source = particles[UnityEngine.Random.Range(0, count)];
				particles.Add(new SHGUImorphparticle(source));
			}
		}
		count = particles.Count;
		destinationCount = CalculateDestinationParticleCount();
		// Ordering by a fresh Guid shuffles the list. This order also decides which particle
		// claims a contested goal first in SetupMorph.
		particles = particles.OrderBy((SHGUImorphparticle a) => Guid.NewGuid()).ToList();
		for (int n = 0; n < particles.Count; n++)
		{
			// Start delays grow with the square root of the position: n = 0 starts now, n = 4
			// waits 0.3 s, n = 100 waits 1.5 s. This replaces the −0.5 set above.
			particles[n].elapsedTime = (0f - Mathf.Sqrt(n)) * 0.15f;
		}
	}

	private int CalculateDestinationParticleCount() {
		int count = 0;
		for (int i = 0; i < destinationMorph.Length; i++) {
			if (destinationMorph[i] != ' ') {
				count++;
			}
		}
		return count;
	}

	public void SetupMorph() {
		int column = 0;
		int row = 0;
		goalPositions = new List<GoalPosition>();
		// Uses the same row-major layout as the art strings, with the column wrapping at
		// resolutionX.
		for (int i = 0; i < destinationMorph.Length; i++)
		{
			if (destinationMorph[i] != ' ')
			{
				GoalPosition item = new GoalPosition
				{
					postion = new Vector2(column, row),
					alreadyUsed = false,
					targetChar = destinationMorph[i]
				};
				goalPositions.Add(item);
			}
			column++;
			if (column >= SHGUI.current.resolutionX)
			{
				row++;
				column = 0;
			}
		}

		foreach (SHGUImorphparticle particle in particles)
		{
			// Greedy assignment in shuffled order: each particle takes the nearest goal still free
			// and gets that goal's character.
			Vector2 goal = FindClosestGoalPosition(particle.x, particle.y, destinationMorph, out particle.targetChar);
			particle.SetGoal((int)goal.x, (int)goal.y);
			particle.IsAlreadyAssigned = true;
		}
		foreach (SHGUImorphparticle particle2 in particles)
		{
			if (!particle2.IsAlreadyAssigned)
			{
				particle2.SetGoal(-10, -10);
			}
		}
	}

	private Vector2 FindClosestGoalPosition(int aX, int aY, string positionsString, out char targetChar) {
		Vector2 result = Vector2.zero;
		targetChar = ' ';
		float closestDistance = float.MaxValue;
		int closestIndex = -1;
		// While free goals remain, used ones are skipped. Once all are taken, extra particles may
		// share an already used goal.
		bool anyUnused = goalPositions.Any((GoalPosition p) => !p.alreadyUsed);
		for (int i = 0; i < goalPositions.Count; i++)
		{
			if (goalPositions[i].alreadyUsed && anyUnused)
			{
				continue;
			}
			float distance = Vector2.Distance(new Vector2(aX, aY), goalPositions[i].postion);
			// The strict comparison means the earliest goal in the list wins a tie.
			if (distance < closestDistance)
			{
				closestDistance = distance;
				result = goalPositions[i].postion;
				targetChar = goalPositions[i].targetChar;
				closestIndex = i;
			}
		}
		// With no goals at all, the result stays (0,0) with a space as the character and nothing
		// is marked.
		if (closestIndex != -1)
		{
			goalPositions[closestIndex].alreadyUsed = true;
		}
		return result;
	}

	private SHGUImorphparticle FindClosestUnusedParticle(int x, int y)
	{
		float closestDistance = 2.14748365E+09f;
		SHGUImorphparticle closest = null;
		foreach (SHGUImorphparticle particle in particles)
		{
			if (!particle.IsAlreadyAssigned)
			{
				float distance = Vector2.Distance(new Vector2(particle.x, particle.y), new Vector2(x, y));
				if (distance < closestDistance)
				{
					closest = particle;
					closestDistance = distance;
				}
			}
		}
		// When every particle is assigned, a new glitch-character particle at (0,0) is returned,
		// so the result is never null.
		if (closest == null)
		{
			closest = new SHGUImorphparticle(StringScrambler.GetGlitchChar(), 0, 0, 'w');
		}
		return closest;
	}

	public override void Update() {
		base.Update();
		if (hidden)
		{
			return;
		}
		// Recomputed each frame: the morph counts as finished only when every particle reports
		// finished.
		finished = true;
		for (int i = 0; i < particles.Count; i++)
		{
			particles[i].Update();
			if (!particles[i].finished)
			{
				finished = false;
			}
		}
		if (!(finished && !cleanedUpAfterFinish))
		{
			return;
		}
		// Set before the callbacks, so the finish actions run once per morph until NextAsciiArt
		// clears the flag.
		cleanedUpAfterFinish = true;

		if (OnMorphFinished != null)
		{
			OnMorphFinished();
		}
		if (morphSound != null && morphSound.gameObject != null)
		{
			// Fades out and removes the looping morph clip started in PlayMorphStartSound.
			morphSound.gameObject.AddComponent<AudioFadeOutAndDestroy>();
		}
		AudioManager.Instance.PlayClip(AudioManager.AudioClips["MorphEnd"], default(Vector3?), 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true);
		// Starts the next morph straight away, so OnMorphFinished runs before the art changes.
		NextAsciiArt();
	}

	public override void Redraw(int offx, int offy) {
		// The base draws the background first, so particles are drawn on top of it.
		base.Redraw(offx, offy);
		for (int i = 0; i < particles.Count; i++)
		{
			particles[i].Redraw(offx, offy);
		}
	}

	private void PlayMorphStartSound() {
		CameraEffectsManager.Instance["RedTextPunch"].Play();
		AudioManager.Instance.PlayClip(AudioManager.AudioClips["MorphStart"], default(Vector3?), 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true);
		// Keeps the looping clip so Update can fade it when the morph ends.
		morphSound = AudioManager.Instance.PlayClip(AudioManager.AudioClips["Morph"], default(Vector3?), 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true);
	}

	private void NextAsciiArt()
	{
		if (currentAsciiArtID >= 0 && currentAsciiArtID < AsciiArts.Count)
		{
			previousMorph = AsciiArts[currentAsciiArtID];
		}
		else
		{
			previousMorph = string.Empty;
		}
		// Wraps around: with 11 arts, id 10 goes to 0.
		currentAsciiArtID = (currentAsciiArtID + 1) % AsciiArts.Count;
		destinationMorph = AsciiArts[currentAsciiArtID];
		destinationColors = AsciiArts[currentAsciiArtID];
		usedDestinationPositions = new bool[destinationMorph.Length];
		CreateParticlesFromCurrentView();
		SetupMorph();
		finished = false;
		cleanedUpAfterFinish = false;
	}
}
