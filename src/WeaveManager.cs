/*
 * Builds and scrolls a weave of five colored strands: each row of nodes holds a permutation of
 * color indices, and each node's segment runs to its color's column in the row above. Rows live in
 * a fifteen-slot ring buffer indexed by the growing bottomSequence and upperSequence counters.
 * LateUpdate drops the bottom row once it is 4 units below the camera origin, credits its
 * crossings and appends a random row. Rescan records, for each neighboring column pair, the lowest
 * row with a bend; SwitchNode uses it to swap and animate the two columns up to that row. Update
 * ends the game when the lowest bend sinks too far.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaveManager : MonoBehaviour {

	public static WeaveManager instance;

	/// <summary>
	/// Ring capacity; Reset creates 11 rows, and every retired row is replaced by one, so 11 slots
	/// stay in use.
	/// </summary>
	private static int maxSequences = 15;
	private int numColors = 5;
	private int rowNum;
	private bool inAnimation;
	private bool endGame = false;
	/// <summary>
	/// Row number n sits in slot n % maxSequences, and each row is an array of five Nodes indexed
	/// by column.
	/// </summary>
	private Node[][] sequence = new Node[maxSequences][];
	private Node[] rightNodes;
	private Node[] leftNodes;
	/// <summary>
	/// For each column pair (0-1 through 3-4), the lowest row with a bend, counted from
	/// bottomSequence, or -1 when Rescan finds none.
	/// </summary>
	private int[] switchIndex = new int[] {-1, -1, -1, -1};
	private Utility.Fader switchfader = new Utility.Fader(0.15f);
	/// <summary>
	/// Height above the camera origin at which the lowest bend ends the game, indexed by
	/// maxBendFactor - 1, so wider bends end it sooner.
	/// </summary>
	private float[] touchPositions = new float[4]{1.283f, 1.708049f, 1.852921f, 1.928f};
	private Node lowerBendedNode;
	[HideInInspector]
	public int lowerBendedNodeColumn;
	private int maxBendFactor;
	/// <summary>
	/// Row numbers one past the top row and of the bottom row; both only grow, and GetSequence maps
	/// them to slots by modulo.
	/// </summary>
	public int upperSequence;
	public int bottomSequence;
	/// <summary>
	/// Static and hiding Component.transform, so the nested Node class can position and parent
	/// objects under this manager.
	/// </summary>
	private static Transform transform;
	private int rowIndex = 0;
	private Node[] bottomRow;
	private int[] lastRow;
	private int[] nextRow;
	public Transform zero;
	public Theme[] themes;
	public int selectedTheme;
	public bool randomTheme;

	private Transform sphere;
	private static Vector3 shadowOffset = new Vector3(0.19f, -0.19f , 0);
	/// <summary>
	/// Released spheres are kept as a stack: sphereBucketIndex is the count held, and at 0 Node
	/// instantiates a new one.
	/// </summary>
	public Transform[] sphereBucket = new Transform[100];
	private int sphereBucketIndex;

	private Transform segment;
	public Transform[] segmentBucket = new Transform[100];
	private int segmentBucketIndex;

	/// <summary>
	/// Sets the odds of the random continue offer in EndGameAnim; it drops by one at each game end
	/// and returns to 3 when a continue is offered.
	/// </summary>
	private int continueTimes = 3;

	public float untiedNodePerGame = 0f;
	public float newKnotTimer = 0f;
	int sessionCount = 0;
	float playedTime = 0f;

	[System.Serializable]
	public class Theme {
		public string name;
		public bool unlocked;
		public Color[] colors = new Color[5];
	}

	/// <summary>
	/// One strand's step in one row: a sphere at actPos and a segment reaching nextOffset toward
	/// the same color in the row above, each with a shadow child.
	/// </summary>
	[System.Serializable]
	public class Node {
		public int color;
		public Transform sphereInstance;
		public Transform sphereShadow;
		public Transform segmentInstance;
		public Transform segmentShadow;
		public bool bended;
		public int bendFactor;
		bool disposed;
		Vector3 actPos;
		Vector3 nextOffset;
		Vector3 offset;
		Vector3 usedOffset;
		Quaternion rot;
		public bool originallyBended;

		public Node (int clr, Vector3 actPos, Vector3 nextPos){
			this.actPos = actPos;
			nextOffset = nextPos - actPos;
			color = clr;

			// Reuses a pooled sphere when one is held; positions are local offsets added to the
			// manager's position.
			if (WeaveManager.instance.sphereBucketIndex == 0) {
				sphereInstance = Instantiate (WeaveManager.instance.sphere, actPos + transform.position, Quaternion.identity);
				sphereInstance.GetComponent<SpriteRenderer> ().reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
				sphereInstance.GetChild (0).GetComponent<SpriteRenderer> ().reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
			} else {
				WeaveManager.instance.sphereBucketIndex--;
				this.sphereInstance = WeaveManager.instance.sphereBucket [WeaveManager.instance.sphereBucketIndex];
				WeaveManager.instance.sphereBucket [WeaveManager.instance.sphereBucketIndex] = null;

				sphereInstance.position = actPos + transform.position;
				sphereInstance.rotation = Quaternion.identity;
			}
			sphereShadow = sphereInstance.GetChild (0);
			sphereInstance.GetComponent<SpriteRenderer> ().color = WeaveManager.instance.themes[WeaveManager.instance.SelectedTheme].colors[clr];
			// RoundToInt((x + 4) / 2) is the column 0..4, so columns 1 and 3 draw above columns 0,
			// 2 and 4.
			sphereInstance.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt((actPos.x + 4) * 0.5f) % 2 == 1 ? 1 : 0;
			sphereInstance.parent = transform;
			// The angle from straight up is negated for a rightward target, because a positive
			// rotation about Z turns counterclockwise.
			rot = Quaternion.AngleAxis (Vector3.Angle(Vector3.up, nextOffset) * (nextPos.x > actPos.x ? -1 : 1), Vector3.forward);

			if (WeaveManager.instance.segmentBucketIndex == 0) {
				segmentInstance = Instantiate (WeaveManager.instance.segment, sphereInstance.position, rot);
				segmentInstance.GetComponent<SpriteRenderer> ().reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
				segmentInstance.GetChild (0).GetComponent<SpriteRenderer> ().reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
			} else {
				WeaveManager.instance.segmentBucketIndex--;
				this.segmentInstance = WeaveManager.instance.segmentBucket [WeaveManager.instance.segmentBucketIndex];
				WeaveManager.instance.segmentBucket [WeaveManager.instance.segmentBucketIndex] = null;

				segmentInstance.position = sphereInstance.position;
				segmentInstance.rotation = rot;
			}
			segmentShadow = segmentInstance.GetChild (0);
			// The segment is stretched to the step length: 2 for a straight step, about 2.83 for a
			// one-column bend.
			segmentInstance.localScale = new Vector3 (1, (nextPos - actPos).magnitude, 1);
			segmentInstance.GetComponent<SpriteRenderer> ().color = WeaveManager.instance.themes[WeaveManager.instance.SelectedTheme].colors[clr];
			segmentInstance.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt((actPos.x + 4) * 0.5f) % 2 == 1 ? 1 : 0;
			segmentInstance.parent = transform;

			// bendFactor counts columns crossed, so a nextOffset.x of 4 gives 2; originallyBended
			// is set only here and drives the untie score.
			bended = nextOffset.x != 0;
			bendFactor = Mathf.Abs(Mathf.RoundToInt((nextOffset.x) * 0.5f));
			originallyBended = actPos.x != nextPos.x;

			sphereShadow.position = sphereInstance.position + shadowOffset;
			segmentShadow.position = segmentInstance.position + shadowOffset;
		}

		public void Dispose() {
			// The flag stops a second call from pushing the same objects onto the pools twice.
			if (!disposed) {
				disposed = true;
				WeaveManager.instance.sphereBucket [WeaveManager.instance.sphereBucketIndex++] = sphereInstance;
				WeaveManager.instance.segmentBucket [WeaveManager.instance.segmentBucketIndex++] = segmentInstance;
			}
		}

		/// <summary>
		/// Shifts this node two units times alpha, right for the old left column and left for the
		/// other; lower rows keep their segment because the node above moves with them.
		/// </summary>
		public void Move(bool right, bool lastNode = false, float alpha = 1, bool saveValues = false) {
			if (disposed) {
				return;
			}
			offset = Vector3.left * (right ? -2 : 2) * alpha;
			usedOffset = nextOffset;
			// The next node above the top moved row stays put, so its segment aims at nextOffset
			// minus offset: a crossing of (2, 2) moved right by 2 becomes (0, 2), straight.
			if (lastNode) {
				usedOffset -= offset;
				
			}

			sphereInstance.localPosition = actPos + offset;
			rot = Quaternion.AngleAxis(Vector3.Angle(Vector3.up, usedOffset) * (usedOffset.x > 0 ? -1 : 1), Vector3.forward);

			segmentInstance.localPosition = actPos + offset;
			segmentInstance.localScale = new Vector3 (1, usedOffset.magnitude, 1);
			segmentInstance.rotation = rot;

			// With saveValues the new position and aim become permanent; otherwise bended reads
			// false while the node is moving.
			if (saveValues) {
				if (lastNode) {
					nextOffset = usedOffset;
				}
				actPos = sphereInstance.localPosition;
				bended = nextOffset.x != 0;
				bendFactor = Mathf.Abs(Mathf.RoundToInt((nextOffset.x) * 0.5f));
				
			} else {
				bended = false;
			}

			sphereShadow.position = sphereInstance.position + shadowOffset;
			segmentShadow.position = segmentInstance.position + shadowOffset;
		}
	}

	/// <summary>
	/// Setting -1 turns on random themes and picks one, treating theme 0 as the current one to
	/// avoid; any other value selects that theme directly.
	/// </summary>
	public int SelectedTheme {
		get {
			return selectedTheme;
		}
		set {
			randomTheme = value == -1;
			if  (randomTheme) {
				selectedTheme = 0;
				RandomizeTheme ();
			} else {
				selectedTheme = value;
			}
		}
	}

	/// <summary>
	/// Counts unlocked themes, leaves out the current one, then walks to the themeIndex-th other
	/// unlocked theme. With three unlocked including the current, Random.Range(0, 2) gives 0 or 1.
	/// When the current theme is the only unlocked one, selectedTheme stays as it is.
	/// </summary>
	private void RandomizeTheme () {
		int i = 0;
		for (int j = 0; j < themes.Length; j++) {
			if (themes [j].unlocked) {
				i++;
			}
		}
		int curThemeNum = selectedTheme;
		if(curThemeNum != -1) {
			i--;
		}
		int themeIndex = Random.Range (0, i);
		for (int i2 = 0; i2 < themes.Length; i2++) {
			if (themes [i2].unlocked && curThemeNum != i2) {
				if (themeIndex == 0) {
					selectedTheme = i2;
					break;
				} else {
					themeIndex--;
				}
			}
		}
	}

	private Node[] GetSequence (int i) {
		return sequence [i % maxSequences];
	}

	private void AddSequence (Node[] newSeq) {
		sequence [upperSequence % maxSequences] = newSeq;
		upperSequence++;
	}

	private void RemoveBottomSequence () {
		sequence [bottomSequence % maxSequences] = null;
		bottomSequence++;
	}

	private Node[] GetBottomSequence () {
		return sequence [bottomSequence % maxSequences];
	}

	void Awake () {
		instance = this;
		transform = GetComponent<Transform>();
		sphere = ((GameObject) Resources.Load("Prefabs/Sphere")).GetComponent<Transform>();
		segment = ((GameObject) Resources.Load("Prefabs/Segment")).GetComponent<Transform>();
	}

	public void Continue () {
		endGame = false;
	}

	/// <summary>
	/// Reset the game, re-instantiate the waves
	/// </summary>
	public void Reset () {
		// The animation state is dropped before any node is disposed, so Update and
		// FinishAnimation no longer touch the old nodes.
		inAnimation = false;
		rightNodes = null;
		leftNodes = null;
		rowNum = 0;
		untiedNodePerGame = 0;
		enlongate = 0;

		if (randomTheme) {
			RandomizeTheme ();
		}

		switchfader = new Utility.Fader (0.15f);

		// Indexes 0..14 visit each slot once, and every live node returns its objects to the pools
		// before the buffer is replaced.
		for (int i = 0; i < sequence.Length; i++) {
			Node[] s = GetSequence (i);
			if (s != null) {
				for (int j = 0; j < s.Length; j++) {
					s [j].Dispose ();
				}
			}
		}
		sequence = new Node[maxSequences][];
		upperSequence = 0;
		bottomSequence = 0;
		lowerBendedNode = null;
		bottomRow = null;
		rowIndex = 0;
		// The first rows are straight, because AddNewLine asks for no swaps while rowIndex is
		// below 4.
		for (int i = 0; i < 11; i++) {
			AddNewLine ();
		}
		endGame = false;
	}

	/// <summary>
	/// Builds one row at height y: column i holds color actSeq[i] at x = 2i - 4 and aims two units
	/// up at that color's column in nextSeq. For example, actSeq {0,1,2,3,4} with nextSeq
	/// {0,2,1,3,4} bends columns 1 and 2 toward each other.
	/// </summary>
	private void InstantiateSegments (int[] actSeq, int[] nextSeq, float y) {
		if (nextSeq != null) {
			Node[] newSeq = new Node[numColors];
			for (int i = 0; i < numColors; i ++) {
				Vector3 actPos = new Vector3(i * 2 - 4, y, 0);
				Vector3 nextPos = new Vector3(GetIndex(nextSeq, actSeq[i]) * 2 - 4, y + 2, 0);
				newSeq [i] = new Node (actSeq[i], actPos, nextPos);
			}
			AddSequence(newSeq);
			Increment();
		}
	}

	/// <summary>
	/// Walks up from the bottom row. The first row where either node of a pair is bended fills that
	/// pair's switchIndex. The first such row overall sets lowerBendedNode (the pair's left node),
	/// lowerBendedNodeColumn (the bended one) and maxBendFactor (the row's widest bend). It stops
	/// once all four pairs are filled.
	/// </summary>
	private void Rescan () {
		int count = 0;
		switchIndex = new int[] {-1, -1, -1, -1};
		lowerBendedNode = null;
		maxBendFactor = -1;

		// I: Loop through the sequences
		for (int j = bottomSequence; j < bottomSequence + sequence.Length; j++) {
			
			Node[] rightSeq = GetSequence (j);
			if (rightSeq != null) {

				// II: Search for bended nodes in the row sequence
				for (int i = 0; i < switchIndex.Length; i++) {
					if (switchIndex [i] < 0) {
						if (rightSeq [i].bended || rightSeq [i + 1].bended) {
							if (lowerBendedNode == null) {
								lowerBendedNode = rightSeq [i];
								if (rightSeq [i].bended) {
									lowerBendedNodeColumn = i;
								} else {
									lowerBendedNodeColumn = i + 1;
								}
							}
							switchIndex [i] = j - bottomSequence;
							count++;

							// EXIT
							if (count == switchIndex.Length) {
								break;
							}
						}
					}

				} 

				// III: Search for the maximum Bend Factor
				if (lowerBendedNode != null && maxBendFactor == -1) {
					for (int i = 0; i < rightSeq.Length; i++) {
						maxBendFactor = Mathf.Max (maxBendFactor, rightSeq [i].bendFactor);
					}
				}

				// EXIT
				if (count == switchIndex.Length) {
					break;
				}
			}
		}
	}

	private void Increment () {
		for (int i = 0; i < switchIndex.Length; i++) {
			switchIndex [i]--;
		}
	}

	void Update () {

		// Pequeno algoritmo para definir o fim da partida
		if (!endGame && !GameManager.demoMode && GameManager.inGame && lowerBendedNode != null && lowerBendedNode.segmentInstance != null) {
			// For example, a one-column bend (maxBendFactor 1) ends the game once its segment is
			// below origin y + 1.283.
			if (lowerBendedNode.segmentInstance.position.y < CameraManager.origin.y + touchPositions [maxBendFactor - 1]) {
				endGame = true;
				StartCoroutine (EndGameAnim ());
			}
		}

		if (inAnimation && !endGame) {
			// Each frame places both moved columns at the fader's GetCosValue as alpha; the last
			// index is the top moved row, and a GetValue of 1 commits the move.
			for (int i = 0; i < rightNodes.Length; i++) {
				if (rightNodes [i].segmentInstance != null) {
					rightNodes [i].Move (true, i == rightNodes.Length - 1, switchfader.GetCosValue ());
				}
				if (leftNodes [i].segmentInstance != null) {
					leftNodes [i].Move (false, i == rightNodes.Length - 1, switchfader.GetCosValue ());
				}
			}
			if (switchfader.GetValue () == 1) {
				FinishAnimation ();
			}	
		}

		if (MenuManager.InGame && Mover.IsMoving () && !MenuManager.InPause) {
			playedTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// A continue is offered only if the player has not continued, has played over 4 seconds, and
	/// either beat the best time or won the 1-in-continueTimes draw, and also has a rewarded ad
	/// ready or at least 1500 cash. Without an offer the draw's odds go 1/3, 1/2, then certain once
	/// continueTimes is 1 or 0.
	/// </summary>
	IEnumerator EndGameAnim () {
		sessionCount++;
		bool isRewReady = AdvertisingManager.instance.IsRewardedReady ();
		bool haveEnoughCoin = CashManager.cashValue >= 1500;
		bool improvedScore = (GameManager.globalTime > GameManager.bestTime || Random.Range(0, continueTimes) == 0);
		bool showContinue = !GameManager.instance.continued && GameManager.globalTime > 4 && improvedScore
								&& (isRewReady || haveEnoughCoin);
		continueTimes--;
		continueTimes = Mathf.Max (0, continueTimes);

		if (showContinue) {
			continueTimes = 3;
			GameManager.instance.EndGame (true);
			yield return new WaitForSeconds (0.4f);
			MenuManager.instance.ShowAdHelp (isRewReady ? ContinueManager.Mod.Ads : ContinueManager.Mod.Coins);
		} else {
			GameManager.instance.EndGame (false);
			yield return new WaitForSeconds (0.4f);
			// The interstitial needs permission and rewarded video turned off, and gets a short
			// wait before the score screen.
			if (AdvertisingManager.instance.AllowInterstitial() && !GameManager.instance.enableRewardedVideo) {
				AdvertisingManager.instance.ShowInterstitialAd ();
				yield return new WaitForSeconds (0.2f);
			}
			MenuManager.instance.ShowScore ();
		}
	}

	/// <summary>
	/// pauseStatus is not checked, so both pausing and resuming reset the counters.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		sessionCount = 0;
		playedTime = 0f;
	}

	/// <summary>
	/// Places every moved node at the full offset with saveValues, then Rescan finds the new lowest
	/// bends; SwitchNode calls this first, so a new switch never starts mid-move.
	/// </summary>
	private void FinishAnimation () {
		if (inAnimation) {
			inAnimation = false;

			for (int i = 0; i <= rowNum; i++) {
				if (rightNodes [i].segmentInstance != null) {
					rightNodes [i].Move (true, i == rowNum, 1, true);
				}
				if (leftNodes [i].segmentInstance != null) {
					leftNodes [i].Move (false, i == rowNum, 1, true);
				}
			}
			rightNodes = null;
			leftNodes = null;
			Rescan ();
		}
	}

	void LateUpdate () {
		if (bottomRow != null) {
			if (enlongate > 0) {
				Enlongate (false);
			}
			// The bottom row is retired once its first sphere is more than 4 units below the
			// camera origin.
			if (bottomRow [0].sphereInstance.position.y < CameraManager.origin.y - 4) {
				// Drops once for each retired row, so a stretch ends on its own; the counter may
				// go below zero, and only positive values stretch.
				enlongate--;
				float unties = 0;
				for (int i = 0; i < bottomRow.Length; i++) {
					if (bottomRow [i].originallyBended) {
						unties++;
					}
					bottomRow [i].Dispose ();
				}
				// One adjacent swap marks two nodes originallyBended, which credits 1.0; demo mode
				// awards nothing.
				if (!GameManager.demoMode) {
					GameManager.instance.AddUntiedNodes (unties * 0.5f);
					untiedNodePerGame += unties * 0.5f;
				}
				// The ring advances and a new row is added on top, so the row count stays the
				// same.
				RemoveBottomSequence ();
				bottomRow = GetBottomSequence ();
				AddNewLine ();
			}
		} else {
			 bottomRow = GetBottomSequence ();
		}
		// Runs every frame during a switch, because Move leaves moving nodes unbended.
		if (inAnimation) {
			Rescan ();
		}
	}
	int enlongate = 0;
	/// <summary>
	/// Set the wave line one unit up so that the wave is bigger
	/// </summary>
	public void Enlongate (bool set = true) {
		// A set call stretches the current bottom row and the next two rows that replace it, while
		// enlongate counts 3, 2, 1.
		if (set) {
			enlongate = 3;
		}

		for (int i = 0; i < bottomRow.Length; i++) {
			float dist = 17;
			bottomRow[i].segmentInstance.position = bottomRow [i].sphereInstance.position - Vector3.up * (dist - 3.5f);
			bottomRow[i].segmentInstance.localScale = new Vector3 (1, dist, 1);
		}
	}

	/// <summary>
	/// Switches the node.
	/// </summary>
	/// <param name="numSwitch">Mapped to column [0, 3]</param>
	public void SwitchNode (int numSwitch) {
		if (endGame) {
			return;
		}

		if (inAnimation) {
			FinishAnimation();
		}

		rowNum = switchIndex [numSwitch];

		// Only a lowest bend in rows 1 to 9 can be switched: -1 means the pair has no bend, and 0
		// means the bend is on the bottom row.
		if (rowNum > 0 && rowNum <= 9) {

			inAnimation = true;
			switchfader.StartFadeUp (1);
			rightNodes = new Node[rowNum + 1];
			leftNodes = new Node[rowNum + 1];

			// The data swaps at once for rows bottom through rowNum, while rightNodes (the old
			// left column) and leftNodes keep the references the animation moves.
			for (int i = 0; i <= rowNum; i++) {
				int index = bottomSequence + i;
				Node[] seq = GetSequence (index);

				rightNodes[i] = seq [numSwitch];
				leftNodes[i] = seq [numSwitch + 1];

				Node tmp = seq [numSwitch];
				seq [numSwitch] = seq [numSwitch + 1];
				seq [numSwitch + 1] = tmp;
			}
		}
	}

	public int limit;
	/// <summary>
	/// Adds a new wave line to the game
	/// </summary>
	private void AddNewLine () {
		// Adds the row from lastRow to nextRow, then picks the next row's swap count: up to 2,
		// capped at 1 before 20 seconds and at a random 1 or 2 before 55. Row 4 is set to one swap
		// unless the balancing below changes it.
		if (rowIndex == 0) {
			lastRow = nextRow = new int[5] {0, 1, 2, 3, 4};
		}

		InstantiateSegments (lastRow, nextRow, rowIndex * 2);
		int pass = Random.Range (0, 3);

		if (GameManager.globalTime < 20f) {
			pass = Mathf.Min (pass, 1);
		} else if (GameManager.globalTime < 55f) {
			pass = Mathf.Min (pass, Random.Range (1, 3));
		}

		if (rowIndex == 4) {
			pass = 1;
		}

		lastRow = nextRow;

		// Caps the run of consecutive swap rows; the cap grows from 2 to 4 with play time.
		limit = 2;
		if (GameManager.globalTime <= 10f) {
			limit = 2;
		} else if (GameManager.globalTime <= 30f) {
			limit = Random.Range (2, 4);
		} else if (GameManager.globalTime <= 80f) {
			limit = 3;
		} else if (GameManager.globalTime <= 150f) {
			limit = Random.Range (3, 5);
		} else {
			limit = 4;
		}

		// Before 250 seconds each swap adds half a point, and reaching limit forces a straight
		// row; three straight rows in a row force 1 or 2 swaps. With limit 2, a second row drawing
		// 2 swaps reaches 2.0 and is made straight instead.
		if (GameManager.globalTime < 250) {
			// max support nodes in sequence
			if (pass > 0) {
				rowMaxNodes += pass * 0.5f;
			} else {
				rowMaxNodes = 0;
			}
			if (rowMaxNodes >= limit) {
				pass = 0;
				rowMaxNodes = 0;
			}
			// max non-support nodes in sequence
			if (pass == 0) {
				rowMinNodes++;
			} else {
				rowMinNodes = 0;
			}
			if (rowMinNodes >= 3) {
				pass = Random.Range (1, 3);
				rowMaxNodes += pass * 0.5f;
				rowMinNodes = 0;
			}
		}

		nextRow = GeneratePermutation (lastRow, rowIndex < 4 ? 0 : pass);
		rowIndex++;
		Rescan ();
	}

	private float rowMaxNodes = 0;
	private int rowMinNodes = 0;

	/// <summary>
	/// Returns the column of color num in seq; a color that is not found falls back to column 0.
	/// </summary>
	private int GetIndex(int[] seq, int num) {
		for (int i = 0; i < numColors; i ++) {
			if (seq [i] == num) {
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// Generates a permutation of [baseSeq]
	/// </summary>
	/// <returns>The final permutation</returns>
	/// <param name="baseSeq">base array</param>
	private int[] GeneratePermutation (int[] baseSeq, int pass = 1) {
		if (pass < 0)
		{
			pass = 0;
		}

		int [] returnValue = (int[])baseSeq.Clone ();
		for (int i = 0; i < pass; i++) {
			int index = Random.Range (0, numColors - 1);
			int tmp = returnValue [index];
			returnValue [index] = returnValue [index + 1];
			returnValue [index + 1] = tmp;
		}
		return returnValue;
	}
}
