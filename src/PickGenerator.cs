/*
 * Spawns map picks from a pool and places each one on a free point from pointsCloud. Start places
 * one mission pick and two random picks, and Update then adds a random pick every generateTime
 * seconds while fewer than maxPicks points are taken. Each pick gets its title, description and
 * icon from the missions entry that matches its mission type and cops flag. Taken points go into
 * the static used list, which all instances share and which OnDestroy clears.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PickGenerator : MonoBehaviour 
{
	public MissionDescription[] missions;
	public GameObject randomPickPrefab;
	public GameObject missionPickPrefab;
	public Transform[] pointsCloud;
	public float generateTime = 2f;
	public float width = 0.8f;
	public float height = 0.4f;
	public int maxPicks = 5;
	public float timeMin = 18f;
	public float timeMax = 25f;
	public float difficultyMin = 1f;
	public float difficultyMax = 5f;
	
	float timer;
	/// <summary>
	/// Static, so every generator reads and adds to the same list of taken points.
	/// </summary>
	public static List<Transform> used;
	SpawnPool pool;
	/// <summary>
	/// Counts the failed point checks in one getPoint search and is reset to zero when that search
	/// ends.
	/// </summary>
	int tries;

	void Start () 
	{
		if(used == null)used = new List<Transform>();
		pool = PoolManager.Pools["PicksPool"];
		MapPickElement missionPick = GenerateMissionPick();
		missionPick.Appear(false, 1f);
		
		MapPickElement randomPick = GenerateRandomPick();
		randomPick.Appear(true,0.7f);
		
		MapPickElement randomPick2 = GenerateRandomPick();
		randomPick2.Appear(false,0.5f);
		
		// With the default generateTime of 2 the timer starts at 0, so the first timed spawn comes
		// about 2 seconds after Start.
		timer = generateTime-2f;
	}
	
	void Update ()
	{
		timer += Time.deltaTime;
		if(timer > generateTime && used.Count < maxPicks)
		{
			timer = 0;
			SpawnRandomMission();
		}
	}
	
	void SpawnRandomMission()
	{
		MapPickElement randomPick = GenerateRandomPick();
		randomPick.Appear(true,1f);
	}
	
	MapPickElement GenerateMissionPick()
	{
		PickRaceMode nextMission = MissionManager.CurrentMission;
		MapPickElement pick = GeneratePick(missionPickPrefab.transform, nextMission);
		// Copies the prerequisite level from the current mission onto the spawned pick's race
		// mode.
		pick.pickRaceMode.prerequisite.level = nextMission.prerequisite.level;
		return pick;
	}
	
	MapPickElement GenerateRandomPick()
	{
		MapPickElement pick = GeneratePick(randomPickPrefab.transform, RandomPick());

		MissionDescription missionDescr = GetMissionDescription(pick.pickRaceMode);
		pick.IconTexture.mainTexture = missionDescr.IconTexture;
		pick.timeToDisappear = UnityEngine.Random.Range(timeMin, timeMax);
		
		return pick;
	}
	
	MapPickElement GeneratePick(Transform prefab, PickRaceMode pickRaceMode)
	{
		// The search for a free point starts at a random index.
		int startIndex = UnityEngine.Random.Range(0, pointsCloud.Length);
		tries = 0;
		Transform point = getPoint(startIndex);
		Vector3 pos = point.position;
		
		GameObject pickObject = pool.Spawn(prefab).gameObject;
		pickObject.transform.localScale = Vector3.one;
		
		MapPickElement element = pickObject.GetComponent<MapPickElement>();
		
		element.pickRaceMode = pickRaceMode;
		MissionDescription missionDescr = GetMissionDescription(element.pickRaceMode);
		
		if(pickRaceMode.starMission){
			element.TitleLabel.text = pickRaceMode.MissionName;
		}else{
			element.TitleLabel.text = Localization.Get(missionDescr.TitleKey);
		}
		element.DescriptionLabel.text = Localization.Get(missionDescr.DescriptionKey); 
		if(element.DifficultyLine != null) element.DifficultyLine.SetDifficulty(element.pickRaceMode.raceColor, element.pickRaceMode.difficultyStars);
		
		// Marks the point as taken, so later picks are placed away from it.
		used.Add(point);
		element.point = point;
		element.meSprite.transform.position = pos;
		
		return element;
	}
	
	MissionDescription GetMissionDescription(PickRaceMode pick)
	{
		foreach(MissionDescription desc in missions)
		{
			if(desc.type == pick.missionType && desc.copsEnabled == pick.copsEnabled)
				return desc;
		}
		
		// Throws when no missions entry has both the same mission type and the same cops flag.
		throw new ArgumentException(string.Format("Pick: {0}, cops enabled: {1}", pick.missionType, pick.copsEnabled));
	}
	
	PickRaceMode RandomPick()
	{
		// Reuses PickRaceMode.createdRandom when it is set and calls CreateRandom only when it is
		// null.
		return PickRaceMode.createdRandom ?? PickRaceMode.CreateRandom();
	}
	
	Transform getPoint(int index)
	{
		if( ! IsPointFree(index) ) 
		{
			tries++;
			// After more than pointsCloud.Length failed checks the search gives up and returns a
			// random point, even if it is taken. With 4 points that happens on the fifth failed
			// check.
			if(tries > pointsCloud.Length) 
			{
				tries = 0;
				return pointsCloud[UnityEngine.Random.Range(0, pointsCloud.Length)];
			}
			else 
			{
				// Tries the next index and wraps from the last index back to 0.
				return getPoint((index+1)%pointsCloud.Length);
			}
		} 
		else 
		{
			tries = 0;
			return pointsCloud[index];
		}
	}
	
	bool IsPointFree(int index)
	{
		bool overlaps = false;
		if(index > pointsCloud.Length-1) return false;
		Transform point = pointsCloud[index];
		
		for(int i=0; i<used.Count; i++)
		{
			// A point overlaps a used point when it lies strictly within width along x and within
			// height along y of it. With width 0.8, points at x 1.0 and 1.7 overlap.
			if(point.position.x < used[i].position.x + width)
				if(point.position.x > used[i].position.x - width)
					if(point.position.y < used[i].position.y + height)
						if(point.position.y > used[i].position.y - height)
							overlaps = true;
		}
		
		return (! used.Contains(point)) && (! overlaps);
	}
	
	void OnDestroy()
	{
		if(used != null) used.Clear();
		used = null;
	}
	
}
