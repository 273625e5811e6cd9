/*
 * Builds an endless track ahead of the player by instantiating tile prefabs end to end along z,
 * and places gems, zombies and four kinds of pickups on them. Start lays a fixed run of straight
 * tiles. After that, each time NextTile is set (TilesCreates sets it when its object comes within
 * 100 units of CurrentTile), Update appends one straight, corridor or crossroad piece and clears
 * the flag. CurrentTile is the shared cursor: every new piece is placed relative to it and then
 * becomes it. Four coroutine timers arm the pickup flags, and each flag is spent by the next
 * branch that places that pickup.
 */
using UnityEngine;
using System.Collections;

public class PathGeneration : MonoBehaviour {
			
			/// <summary>
			/// Placement cursor: each new tile is offset from this one's position and rotation,
			/// then replaces it.
			/// </summary>
			public GameObject CurrentTile;
			public GameObject StraightTile;
			/// <summary>
			/// Update uses index 11 directly, so this array needs at least 12 entries; hurdle tiles
			/// are drawn from the whole array, index 11 included.
			/// </summary>
			public GameObject[] Straight;
			public GameObject[] Corridor;
			public GameObject CrossRoad;
			public GameObject CorridorPiece;
			public GameObject[] Zombie;
			public GameObject GemsStraightTile;
			public GameObject GemsCorridortTile;//для корридора
			private GameObject TileClone;
			private int zombieGenerateYesNo;
			private GameObject ZombieClone;
			private GameObject GemsStraightTileClone;
			private GameObject GemsCorridortTileClone;//для корридора

			//чудо корзина
			public GameObject Magnet;
			public GameObject SaveMe;
			public GameObject Speedup;
			public GameObject Multiplier;
			//конец



			public Vector3 NextTilePosition;
			public bool NextTile;
			private int number;
			/// <summary>
			/// Count of extra straight tiles Start lays after the first one; zero or less gives
			/// only the first.
			/// </summary>
			public int StraightFirstTile;
			public float Zposition;
			

		
		 /// <summary>
		 /// Each pickup has a pair of flags. The Timer flag asks Update to start its wait
		 /// coroutine. The generate flag, set when that wait ends, asks the next suitable tile to
		 /// spawn the pickup, and spawning it sets the Timer flag again.
		 /// </summary>
		 bool SaveMegenerate;
		 bool SaveMeTimer;
		bool magnetgenerate;
		bool magnetTimer;
		bool MultiplierTimer;
		 bool Speedupgenerate;
		bool Multipliergenerate;
		bool speedupTimer;

			void Start () {
		magnetgenerate=false;
		magnetTimer=true;
		SaveMegenerate=false;
		SaveMeTimer=true;
		Speedupgenerate=false;
		speedupTimer=true;
		Multipliergenerate=false;
		MultiplierTimer=true;
				NextTile = false;
				CurrentTile = StraightTile;
				// Fixed offset for the opening run, equal to the value PreviousTilePositionZ gives
				// for the StraightTile tag.
				NextTilePosition = new Vector3(0.0f, 0.0f, 28.29998f);//первая прямая
				TileClone = (GameObject)Instantiate (Straight [0], CurrentTile.transform.position + NextTilePosition, CurrentTile.transform.rotation);
				CurrentTile = TileClone;
				// Gems are placed on CurrentTile before it advances, so they sit on the tile
				// behind TileClone, one time in three.
				for (int i = 1; i <= StraightFirstTile; i++) {
						TileClone = (GameObject)Instantiate (Straight [0], CurrentTile.transform.position + NextTilePosition, CurrentTile.transform.rotation);
						if (RandomNumberGeneration (3) == 1) {
								GemsStraightTileClone = (GameObject)Instantiate (GemsStraightTile, CurrentTile.transform.position + GemsPositionGeneration (), CurrentTile.transform.rotation);
						}
						CurrentTile = TileClone;
				}
		}

		// Update is called once per frame
		void Update () {
				if (NextTile) {
						// Range(1,19) gives 1 to 18: 1–7 picks a straight (7 in 18), 8–14 a
						// corridor (7 in 18) and 15–18 a crossroad (4 in 18).
						number = Random.Range (1, 19);
			if(number <8){//прямая с препядствием
								// Offset is half the previous tile's PreviousTilePositionZ value
								// plus half the straight value. After a straight this gives
								// 14.14999 + 14.14999 = 28.29998; after a crossroad it gives
								// 8.03502 + 14.14999 = 22.18501. An unknown tag counts as 0.
								Zposition = (PreviousTilePositionZ () / 2)+14.14999f;
								NextTilePosition = new Vector3 (0, 0, Zposition);
								TileClone = (GameObject)Instantiate (StraightHurdleTileGeneration (), CurrentTile.transform.position + NextTilePosition, CurrentTile.transform.rotation);
								CurrentTile = TileClone;
				
								// A second straight, always Straight[11], follows the hurdle tile
								// at a fixed 28.29998. The gems, pickups and zombies below are
								// placed on it, not on the hurdle tile.
								TileClone = (GameObject)Instantiate (Straight [11], CurrentTile.transform.position + new Vector3 (0.0f, 0.0f, 28.29998f), CurrentTile.transform.rotation);
								CurrentTile = TileClone;
								if (RandomNumberGeneration (3) == 1) {
										GemsStraightTileClone = (GameObject)Instantiate (GemsStraightTile, CurrentTile.transform.position + GemsPositionGeneration (), CurrentTile.transform.rotation);
								}
				
								//магнит
				
								if (magnetgenerate == true) {
										GemsStraightTileClone = (GameObject)Instantiate (Magnet, CurrentTile.transform.position + MagnetPositionGeneration (), CurrentTile.transform.rotation);
										magnetTimer = true;
										magnetgenerate = false;
								}
								if (SaveMegenerate == true) {
										GemsStraightTileClone = (GameObject)Instantiate (SaveMe, CurrentTile.transform.position + MagnetPositionGeneration (), CurrentTile.transform.rotation);
										SaveMeTimer = true;
										SaveMegenerate = false;
								}

								//зомби
								if (CurrentTile.name == "dungeoncorridor_1(Clone)") {
										if (RandomNumberGeneration (3) == 1) {
												ZombieClone = (GameObject)Instantiate (ZombieGeneration (), CurrentTile.transform.position + ZombiePositionGeneration (), Quaternion.Euler (0, 180, 0));
												if (RandomNumberGeneration (3) == 1) {
														GemsStraightTileClone = (GameObject)Instantiate (GemsStraightTile, CurrentTile.transform.position + GemsPositionGeneration (), CurrentTile.transform.rotation);
												}
										} else if (RandomNumberGeneration (3) == 1) {
												GemsStraightTileClone = (GameObject)Instantiate (GemsStraightTile, CurrentTile.transform.position + GemsPositionGeneration (), CurrentTile.transform.rotation);
										}
								}
								NextTile = false;
						} else if (number >= 8 && number <= 14) {//коридор с препятствием
								// Same spacing rule with the corridor half value: after a
								// straight, 14.14999 + 25.45964 = 39.60963.
								Zposition = (PreviousTilePositionZ () / 2) + 25.45964f;
								NextTilePosition = new Vector3 (0.0f, 0.0f, Zposition);				
								TileClone = (GameObject)Instantiate (CorridorHurdleTileGeneration (), CurrentTile.transform.position + NextTilePosition, CurrentTile.transform.rotation);
								CurrentTile = TileClone;
				
				
								//зомби
								if (CurrentTile.name == "grandroom_corridorpiece_1(Clone)") {
										if (RandomNumberGeneration (3) == 1) {
												ZombieClone = (GameObject)Instantiate (ZombieGeneration (), CurrentTile.transform.position + ZombiePositionGeneration (), Quaternion.Euler (0, 180, 0));
												//генерация гемс на корридорной плитке!!!!!!!
												if (RandomNumberGeneration (3) == 1) {
														GemsStraightTileClone = (GameObject)Instantiate (GemsCorridortTile, CurrentTile.transform.position + GemsPositionGeneration (), CurrentTile.transform.rotation);
												}
												//конец
										} else {//если зомби не генерися 
												//множитель
												if (Multipliergenerate == true) {
														GemsStraightTileClone = (GameObject)Instantiate (Multiplier, CurrentTile.transform.position + MagnetPositionGeneration (), CurrentTile.transform.rotation);
														MultiplierTimer = true;
														Multipliergenerate = false;
												}
												//генерация гемс на корридорной плитке!!!!!!!
												if (RandomNumberGeneration (3) == 1) {
														GemsStraightTileClone = (GameObject)Instantiate (GemsCorridortTile, CurrentTile.transform.position + GemsPositionGeneration (), CurrentTile.transform.rotation);
												}
												//конец

										}
								}
								NextTile = false;
						} else {//перекрёсток
								// After a corridor, 25.45964 + 8.03502 = 33.49466.
								Zposition = (PreviousTilePositionZ () / 2) + 8.03502f;
								NextTilePosition = new Vector3 (0.0f, 0.0f, Zposition);		
								TileClone = (GameObject)Instantiate (CrossRoad, CurrentTile.transform.position + NextTilePosition, CurrentTile.transform.rotation);
								CurrentTile = TileClone;	
								//пинок
								if (Speedupgenerate == true) {
										GemsStraightTileClone = (GameObject)Instantiate (Speedup, CurrentTile.transform.position + MagnetPositionGeneration (), CurrentTile.transform.rotation);
										speedupTimer = true;
										Speedupgenerate = false;
								}
								NextTile = false;
						}
				} 

		// Each wait coroutine clears its Timer flag before its first yield. So only one wait per
		// pickup runs at a time, and the flag returns only when the pickup is spawned.
		if (magnetTimer == true) {
			StartCoroutine(waitMagnet(20.0f));
		}
		if (SaveMeTimer == true) {
			// Integer Range(250,350) gives a whole number of seconds from 250 to 349.
			StartCoroutine(waitSaveMe(Random.Range(250,350)));
		}
		if (speedupTimer == true) {
			StartCoroutine(waitSpeedup(30.0f));
			
		}
		if (MultiplierTimer == true) {
			StartCoroutine(waitMultiplier(35.0f));
			
		}
		}
		
		/// <summary>
		/// Maps the current tile's tag to the z value used for spacing. Any other tag returns 0, so
		/// the new tile is offset by only its own half value.
		/// </summary>
		private float PreviousTilePositionZ(){
				if (CurrentTile.tag == "StraightTile") {
						return 28.29998f;
				} else if (CurrentTile.tag == "CrossRoad") {
						return 16.07004f;
				} else if (CurrentTile.tag == "CorridorPiece") {
						return 50.91928f;
				}
				return 0.0f;
		}

		IEnumerator waitMagnet(float wait) {
			magnetTimer = false;
			yield return new WaitForSeconds(wait);
			magnetgenerate = true;
		}
		IEnumerator waitSaveMe(float wait) {
			SaveMeTimer = false;
			yield return new WaitForSeconds(wait);
			SaveMegenerate = true;
		}
		IEnumerator waitSpeedup(float wait) {
			speedupTimer = false;
			yield return new WaitForSeconds(wait);
			Speedupgenerate = true;
		}
		IEnumerator waitMultiplier(float wait) {
			MultiplierTimer = false;
			yield return new WaitForSeconds(wait);
			Multipliergenerate = true;
		}

		private GameObject StraightHurdleTileGeneration(){
				return Straight [Random.Range (0, Straight.Length)];
		}

		private GameObject CorridorHurdleTileGeneration(){
				return Corridor [Random.Range (0, Corridor.Length)];
		}

		private GameObject ZombieGeneration(){
				return Zombie [Random.Range (0, Zombie.Length)];
		}

		/// <summary>
		/// Returns 0 to num-1. Callers test for 1, so with 3 that is one chance in three.
		/// </summary>
		private int RandomNumberGeneration(int num){
				return Random.Range (0, num);
		}

		/// <summary>
		/// Picks one of three x offsets, -3, 0 or 3, at height 2, since Range(1,4) yields only 1 to
		/// 3.
		/// </summary>
		private Vector3 ZombiePositionGeneration(){
				int number = Random.Range (1, 4);
				if (number == 1) {
						return new Vector3 (-3.0f, 2.0f, 0.0f);
				} else if (number == 2) {
						return new Vector3 (0.0f, 2.0f, 0.0f);
				} else if (number == 3) {
						return new Vector3 (3.0f, 2.0f, 0.0f);
				}			
				return new Vector3 (0, 0, 0);
		}

				/// <summary>
				/// Same three-way pick for all four pickups, at x -3.2, 0 or 3.2 and height 3.
				/// </summary>
				private Vector3 MagnetPositionGeneration(){
				int number = Random.Range (1, 4);
				if (number == 1) {
						return new Vector3 (-3.2f, 3.0f, 0.0f);
				} else if (number == 2) {
						return new Vector3 (0.0f, 3.0f, 0.0f);
				} else if (number == 3) {
						return new Vector3 (3.2f, 3.0f, 0.0f);
				}			
				return new Vector3 (0, 0, 0);
		}

		/// <summary>
		/// Gems use x -3.3, 0 or 3.3 at height -0.29.
		/// </summary>
		private Vector3 GemsPositionGeneration(){
				int number = Random.Range (1, 4);
				if (number == 1) {
						return new Vector3 (-3.3f, -0.29f, 0.0f);
				} else if (number == 2) {
						return new Vector3 (0.0f, -0.29f, 0.0f);
				} else if (number == 3) {
						return new Vector3 (3.3f, -0.29f, 0.0f);
				}			
				return new Vector3 (0.0f, -0.29f, 0.0f);
		}



}
