/*
 * Turns scene scroll progress into spawned map columns. Cell-distance callbacks arrive at
 * OnSceneMoved, which decides when a column is due and whether a distance sign is pending.
 * OnStartSpawn then builds a lane model in allocatedLinesArray, lets a sign clear lane 0, and
 * spawns pooled prefabs for each lane at the respawn X. DifficultyZone chooses what the lanes hold
 * and also sets the spawn gap. Start must run first, because it reads the marker positions,
 * fetches the pool and gives MapItemBR its shared despawn settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using PathologicalGames;

using MiniGames.BalloonRush;

namespace MiniGames.BalloonRush.Map
{
	/// <summary>
	/// Responsibility: Entry point of Map generation, control spawning of Map items, provide callback for Map Scroller
	/// </summary>
	public class MapAbstractItemSpawner : MonoBehaviour
	{
		/// <summary>
		/// Extra cells between columns on top of one: easy spawns every 2 cells and hard every 3,
		/// because OnSceneMoved needs the gap to exceed SPAWN_PERIOD plus spawnInterval.
		/// </summary>
		private const int SPAWN_PERIOD_EASY = 1;
		private const int SPAWN_PERIOD_HARD = 2;

		/// <summary>
		/// A sign is scheduled SIGN_OFFSET cells before a multiple of MILESTONE_PERIOD and is
		/// labelled with that multiple; with period 20, distance 15 gives a sign reading 20.
		/// </summary>
		private const int SIGN_OFFSET = 5;
		
		[SerializeField] private LiftButtonScript liftButton;
		[SerializeField] private GameObject MilestoneSign;
		
		[SerializeField] private ItemSpawnerContainerZones _itemContainer;
		[SerializeField] private LevelLinesHolder Lines;
		[SerializeField] private int MILESTONE_PERIOD = 20;
		private float lifeTime = 6;
		/// <summary>
		/// Caps the obstacles in a hard column at intense/3 lanes, which is 3 with the value 10.
		/// </summary>
		private int intense = 10;
		/// <summary>
		/// Percent chance that a hard column's extra non-obstacle slot becomes an assistant rather
		/// than a bonus; the scene sets it.
		/// </summary>
		[SerializeField] private int ASSISTANT_PERCENTILE;

		private int SPAWN_PERIOD = SPAWN_PERIOD_EASY;

		private float respawnXPosition;
		private float despawnXPosition;

		[SerializeField]
		private Transform RespawnPositionMarker;
		[SerializeField]
		private Transform DespawnPositionMarker;

		private SpawnPool Pool;

		public BRDifficulty DifficultyZone
		{
			get
			{
				return this.difficultyZone;
			}
			set{
				difficultyZone=value;
				if (difficultyZone==BRDifficulty.EASY)
					SPAWN_PERIOD=SPAWN_PERIOD_EASY;
				else SPAWN_PERIOD=SPAWN_PERIOD_HARD;
			}
		}

		private BRDifficulty difficultyZone;
		/// <summary>
		/// Extra cells added to the column gap; it is set to 1 once a wide obstacle is placed.
		/// </summary>
		private int spawnInterval;
		private int passedDistance;
		private int toSpawnMilestone;

		// containers
		private int[] allocatedLinesArray;
		
		// awake methods
		void Start()
		{
			respawnXPosition = RespawnPositionMarker.position.x;
			despawnXPosition = DespawnPositionMarker.position.x;
			
			// The markers are only read here and destroyed shortly after; their X values live on
			// in the two fields.
			Destroy(RespawnPositionMarker.gameObject, 0.5f);
			Destroy(DespawnPositionMarker.gameObject, 0.6f);

			// TryGetValue leaves Pool null if no pool named mgPool is registered, and every spawn
			// and DespawnAll needs it.
			PoolManager.Pools.TryGetValue("mgPool", out Pool);
			// These are static fields, so every MapItemBR shares the despawn line and lifetime set
			// by the most recent spawner to start.
			MapItemBR.DespawnXPosition = despawnXPosition;
			MapItemBR.Lifetime = lifeTime;
		}
		
		public void OnGameFinished(bool exit)
		{
			// On a plain finish, pooled items go back to the pool; on exit they are left as they
			// are. In both cases, whatever children remain on this object are destroyed two frames
			// later.
			if (!exit)
			{
				Pool.DespawnAll();
			}
			StartCoroutine("EraseMapDelayed");
		}
		private IEnumerator EraseMapDelayed()
		{
			// Waits two frames before the children are destroyed.
			yield return 0;
			yield return 0;
			
			for (int i = transform.childCount - 1; i >= 0; i--)
			{
				Transform t = transform.GetChild(i);
				Destroy(t.gameObject, 0.1f);
			}
		}
		public void SetPaused(bool pause)
		{
			// Searches the whole scene, not only this object's children, for jumping obstacles.
			AnimateJumpingObstacle [] animObstacles = FindObjectsOfType<AnimateJumpingObstacle>();
			foreach(AnimateJumpingObstacle item in animObstacles)
			{
				item.IsPaused = pause;
			}
			BroadcastMessage("OnPauseMessage",pause,SendMessageOptions.DontRequireReceiver);
		}
		
		public void OnSceneMoved(int distance){
			// A distance below 1 means the scene has restarted, so the spawn counter restarts with
			// it.
			if (distance<1)
				passedDistance=distance;
			
			if ((distance+SIGN_OFFSET)%MILESTONE_PERIOD==0)
			{
				toSpawnMilestone = distance;
			}
			
			// Example in easy with no interval: with passedDistance 4, the next column spawns at
			// distance 6, because 6-4 > 1.
			if (distance-passedDistance>SPAWN_PERIOD+spawnInterval)
			{
				passedDistance = distance;
				OnStartSpawn();
			}
		}
		
		private void SpawnMilestone(string label)
		{
			// Clearing the pending distance first stops OnStartSpawn from placing the same sign
			// again.
			toSpawnMilestone = 0;
			GameObject mile = Instantiate(MilestoneSign) as GameObject;
			mile.transform.position=new Vector3(respawnXPosition,0,0);
			mile.transform.parent = transform;
			// Signs are instantiated, not pooled, and are removed after 10 seconds.
			Destroy(mile,10);
			mile.GetComponent<MilestoneSign>().Text = label;
			// Overwrites lane 0 of the column model that was just built, so FillColumnModel must
			// run before this and FillColumnWithObjects after it.
			allocatedLinesArray[0]=0;
		}

		
		void OnStartSpawn()
		{
			FillColumnModel();
			
			if (toSpawnMilestone>0)
			{
				SpawnMilestone((toSpawnMilestone+SIGN_OFFSET).ToString());
			}
			
			FillColumnWithObjects();
		}
		
		private void FillColumnModel()
		{
			int linesCount=Lines.Count;
			if (linesCount<1)return;
			
			// Easy columns use only lane 0 and alternate obstacle and bonus: a column after an
			// obstacle gets a bonus, any other column gets an obstacle, and the first column gets
			// an obstacle.
			if (DifficultyZone==BRDifficulty.EASY)
			{
				if (allocatedLinesArray==null || allocatedLinesArray.Length<1)
				{
					allocatedLinesArray=new int[linesCount];
					allocatedLinesArray[0]=(int)MapItemEnum.OBSTACLE;
				}else{
					bool isPrevObstacle = false;
					if (allocatedLinesArray[0]==(int)MapItemEnum.OBSTACLE)
					{ //prevent 2 column obstacle-spanning
						isPrevObstacle=true;
					}
					allocatedLinesArray=new int[linesCount];
					allocatedLinesArray[0]=isPrevObstacle?(int)MapItemEnum.BONUS:(int)MapItemEnum.OBSTACLE;
				}
				return;
			}
			
			allocatedLinesArray=new int[linesCount];
			
			// With intense 10 and three lanes, maxObsCountInLine is 3 and ass is 0 with a 40%
			// chance. obs is drawn from 1..2 when ass is 1, or from 1..3 when ass is 0. Drawing 3
			// fills every lane with double obstacles and drops the extra slot.
			int maxObsCountInLine=Mathf.Min(linesCount,intense/3);
			
			int ass = UnityEngine.Random.value < 0.4f ? 0:1;
			int obs = Mathf.Max(UnityEngine.Random.Range(maxObsCountInLine/2,maxObsCountInLine+1-ass),1);
			if (obs>=linesCount)
			{
				for (int i=0;i<linesCount;i++)
					allocatedLinesArray[i]=(int)MapItemEnum.OBSTACLE_DOUBLE;
				
				obs = 0;
				ass = 0;
			}else
			{	
				// Picks random lanes until enough empty ones are hit; obs stays below linesCount
				// and ass is at most 1, so there are always enough lanes for this loop and the
				// next.
				while(obs>0){
					int ind = UnityEngine.Random.Range(0,linesCount);
					if (allocatedLinesArray[ind]==(int)MapItemEnum.EMPTY)
					{
						allocatedLinesArray[ind]=(int)MapItemEnum.OBSTACLE;
						obs--;
					}
				}
			}
			
			while(ass>0){
				int ind = UnityEngine.Random.Range(0,linesCount);
				if (allocatedLinesArray[ind]==(int)MapItemEnum.EMPTY)
				{
					allocatedLinesArray[ind] = UnityEngine.Random.Range(0f, 1f) < ASSISTANT_PERCENTILE / 100.0f ? (int)MapItemEnum.ASSISTANT : (int)MapItemEnum.BONUS;
					ass--;
				}
			}
		}
		
		private void FillColumnWithObjects()
		{
			float forX = respawnXPosition;
			float forZ = 0;
			// One roll per column: in 20% of columns, every plain obstacle uses its wide variant.
			bool wide = UnityEngine.Random.value > 0.8f;
			spawnInterval = 0;
			for (int i=0,cnt=allocatedLinesArray.Length; i<cnt; i++)
			{
				if (allocatedLinesArray[i]==(int)MapItemEnum.EMPTY)continue;
				
				float forY = Lines.LinesCoords[i];
				float count = 1;
				
				string itemName=string.Empty;
				
				
				switch((MapItemEnum)allocatedLinesArray[i])
				{
					case MapItemEnum.OBSTACLE:
						
						// Lane 0 takes land obstacles; all other lanes take sky obstacles.
						itemName=GenerateObtacles(DifficultyZone, i == 0, wide);
						if (wide) spawnInterval = 1;
						
						break;
					case MapItemEnum.OBSTACLE_DOUBLE:
						// Double obstacles use small land variants in lane 0 and narrow sky
						// variants in other lanes.
						itemName=GenerateObtacles(DifficultyZone, i == 0, false, false);
						// Pushes the item one unit further from y=0, in the direction its lane
						// already lies.
						forY+=Mathf.Sign(forY)*1.0f;
						break;
						
					case MapItemEnum.BONUS:
						
						itemName="bonus-random";
						count = 1.0f;
						break;
					case MapItemEnum.ASSISTANT:
						itemName="bonus-assistant";
						break;
				}

				float step = count;
				// count items are spread evenly over 2 units centred on forX: 1 item has offset 0,
				// and 2 items give dst 1 with offsets -0.5 and +0.5.
				float dst = 2.0f / step;
				for (;count>0;count--)
				{
					// Items are parented to this object so that SetPaused's broadcast and
					// EraseMapDelayed reach them.
					Transform example = this.Pool.Spawn(itemName, new Vector3((step/2.0f - count+0.5f)*dst+ forX, forY, forZ),Quaternion.identity);
					example.parent=transform;
					example.GetComponent<MapItemBR>().DestroyOnLeaveTheScreen(itemName);
				}
			}
		}

		public string GenerateObtacles(BRDifficulty zone, bool forLand, bool wide = false, bool large = true)
		{
			// Any zone other than EASY or HARD falls back to the easy set; the prefab name is
			// returned because the pool spawns by name.
			ItemSpawnerContainer curZone = _itemContainer.Easy;
			if (zone == BRDifficulty.EASY) curZone = _itemContainer.Easy;
			if (zone == BRDifficulty.HARD) curZone = _itemContainer.Hard;
			
			// For land obstacles
			if (forLand)
			{
				if (!large)
					return curZone.LAND_OBSTACLES_SMALL[UnityEngine.Random.Range(0, curZone.LAND_OBSTACLES_SMALL.Length)].name;
				else if (wide)
					return curZone.LAND_OBSTACLES_WIDE[UnityEngine.Random.Range(0, curZone.LAND_OBSTACLES_WIDE.Length)].name;
				else
					return curZone.LAND_OBSTACLES[UnityEngine.Random.Range(0, curZone.LAND_OBSTACLES.Length)].name;
			}
			
			// For sky obstacles
			if (wide)
				return curZone.SKY_OBSTACLES_WIDE[UnityEngine.Random.Range(0, curZone.SKY_OBSTACLES_WIDE.Length)].name;
			else
				return curZone.SKY_OBSTACLES[UnityEngine.Random.Range(0, curZone.SKY_OBSTACLES.Length)].name;
		}
	}
}
