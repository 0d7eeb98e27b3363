/*
 * Drives a computer-controlled car around a circuit of waypoint transforms by writing steering,
 * throttle and brake values and the drivetrain's velocity limit. Awake runs GetTrackConfig and
 * Start runs Init, in that order, so the track's direction flag is set before Init loads a
 * speed-limit table and picks a first waypoint. Each frame, Update casts rays for nearby cars,
 * runs a stuck-and-reverse timer, then calls GetSteer. GetSteer steers toward the current waypoint
 * or offsets sideways to pass a car, moves to the next waypoint, and steps through the speed-limit
 * sections. Invoke timers clear the avoidance latch, start the stuck check and compact the path.
 */
using System;
using UnityEngine;

public class AICar : MonoBehaviour
{
	/// <summary>
	/// Init overwrites this with a random value. Divided by 100, it scales every section's speed
	/// limit.
	/// </summary>
	public int aiSkillModifierPercent = 100;
	public Transform pathGroup;
	public float newSteerNormalize;
	public float newThrottleVal;
	public float newBrakeVal;

	public Car car;
	public CarController carController;
	public Drivetrain dt;

	/// <summary>
	/// Waypoints in driving order. Outside the desert, slot 0 holds pathGroup itself, because
	/// GetComponentsInChildren returns the root first. For that reason the wrap code skips slot 0
	/// and restarts at 2.
	/// </summary>
	private Transform[] path;
	/// <summary>
	/// All transforms under pathGroup, root included. GetNearestPointIndex searches this array on
	/// non-desert tracks, and its indices line up with path until UpdateWayPointArray compacts
	/// path.
	/// </summary>
	private Transform[] path_objs;

	/// <summary>
	/// Order in which the car ran Init, taken from the static slowCnt. GetSteer compares it with
	/// ChangeCam.cnt.
	/// </summary>
	public int carNo;

	public bool isSlow;

	public LayerMask oponentsLayer;

	private WheelCollider wheelFL;
	private WheelCollider wheelFR;

	/// <summary>
	/// Speed cap on the doubled km/h scale used throughout (velocity in m/s × 2 × 3.6).
	/// prevMaxSpeed tells a lowered cap from a raised one.
	/// </summary>
	private int currMaxSpeed;
	private int prevMaxSpeed;
	private float setSpeed;

	/// <summary>
	/// An opponent counts as faster when its velocity exceeds this fraction of this car's own
	/// velocity.
	/// </summary>
	public float speedDifParameter  = 0.94f;
	/// <summary>
	/// Set when the cap drops. It keeps the car braking until velocity falls to setSpeed, and only
	/// then is the lower veloLimit applied.
	/// </summary>
	private bool startBrakes;

	private GameObject leftFrontDiagonalHitObj;
	private GameObject rightFrontDiagonalHitObj;

	private float stuckTime;
	private float timeFromStart;
	private float reversingTime;

	private bool startStuckCheck = false;

	private bool isReversing;

	public int slowSpeed = 100;
	private float maxSteer = 33f;
	/// <summary>
	/// Index into path of the waypoint being steered to.
	/// </summary>
	private int currentPathObj = 1;
	/// <summary>
	/// Distance at which the waypoint counts as reached. Non-desert tracks reset it each frame from
	/// speed; desert tracks keep this value.
	/// </summary>
	private float distFromPath = 5f;

	/// <summary>
	/// Any section whose cap is at or below this is treated as a turn. On a turn, forward obstacle
	/// avoidance is switched off and close hits may trigger braking.
	/// </summary>
	public int turnMaxSpeed = 150;
	private bool isOnTurn = false;

	private bool brakeOnTurn = false;

	/// <summary>
	/// Avoidance latch: set when an obstacle is seen and cleared by SetBack 3 seconds later, so the
	/// side offset outlives the hit.
	/// </summary>
	private bool setNew = false;
	private bool setNewInvoked = false;

	private float aiSkillModifier;

	/// <summary>
	/// Static counter shared by every AICar. It numbers cars in Init order, and the car numbered 1
	/// gets the low skill range.
	/// </summary>
	private static int slowCnt = 0;

	public float aggressionTurnFactor = 0.2f;

	/// <summary>
	/// One-based number of the current speed section. Section k occupies elements 3(k-1) to
	/// 3(k-1)+2 of speedLimitsArray.
	/// </summary>
	private int currLimitIndex = 1;
	private int limitPosIndex = 2;

	private static Transform[] cars;

	private bool once = false;

	private GameObject newWayPoint;
	private GameObject helpTrackPosObj;

	public TrackController trackController;

	private AISpeedLimitsSelector aiSpeedSelector;

	/// <summary>
	/// Default table, replaced in Init when AISpeedLimitsSelector returns an array. Each triple is
	/// (first index, last index, cap), and the code reads only the last two fields.
	/// </summary>
	private int[] speedLimitsArray = new int[] 
	{ 
	341	,	364	,250	,
	365	,	374	,150	,
	375	,	400	,300	,
	401	,	475	,350	,
	476	,	488	,150	,
	489	,	513	,300	,
	514	,	525	,200	,
	526	,	547	,300	,
	548	,	556	,200	,
	0	,	80	,300	,
	81	,	107	,120	,
	108	,	187	,300	,
	188	,	240	,200	,
	241	,	340	,350	,
	};

	/// <summary>
	/// True on the Canyon track. It inverts the reversed flag and changes how far stuck recovery
	/// moves the waypoint index.
	/// </summary>
	bool reversedReverse =false;
	/// <summary>
	/// Set when a reversed lap wraps the index to the end, so the next section check can advance
	/// past the last section.
	/// </summary>
	bool pathObjReset = false;

	/// <summary>
	/// Init needs Global.isCurrTrackReversed and pathGroup, which Awake sets before any Start runs.
	/// </summary>
	void Start()
	{
		Init();
	}

	void Awake()
	{
		GetTrackConfig();
	}

	void GetTrackConfig()
	{
		// pathGroup is found by tag each time, so the field set in the inspector is always
		// replaced.
		pathGroup = GameObject.FindGameObjectWithTag("TrackPoints").transform;

		reversedReverse = false;

		if (Global.raceData.trackInfo.track == TrackInfo.Track.Canyon)
		{
			reversedReverse = true;
		}

		bool trackReversed = Global.raceData.trackInfo.reversed;

		if(!reversedReverse)
		{
			Global.isCurrTrackReversed = trackReversed;
		}
		else
		{
			Global.isCurrTrackReversed = !trackReversed;
		}

		// Desert tracks attach one of three extra point prefabs at fixed local offsets, chosen by
		// additionalParam. Any other value adds nothing.
		if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert)
		{
			GameObject helperPoints;
			if (Global.raceData.trackInfo.additionalParam == 1)
			{
				helperPoints = Instantiate (Resources.Load ("AI/DesertExtraPoints_1")) as GameObject;
				helperPoints.transform.parent  = pathGroup.transform;
				helperPoints.transform.localPosition = new Vector3 (60.15948f,-45.32373f,-132.0386f);
			}
			if (Global.raceData.trackInfo.additionalParam == 2)
			{
				helperPoints = Instantiate (Resources.Load ("AI/DesertExtraPoints_2")) as GameObject;
				helperPoints.transform.parent  = pathGroup.transform;

				helperPoints.transform.localPosition = new Vector3 (-60.65009f,27.6035f,24.47513f);
			}
			if (Global.raceData.trackInfo.additionalParam == 3)
			{
				helperPoints = Instantiate (Resources.Load ("AI/DesertExtraPoints_3")) as GameObject;
				helperPoints.transform.parent  = pathGroup.transform;
				helperPoints.transform.localPosition = new Vector3 (29.64563f,-84.46387f,101.8057f);
			}
		}
	}

	void Init()
	{
		timeFromStart = 0f;

		// Random.Range with ints excludes the maximum, so the second car gets 50–59 and the others
		// 75–99.
		if (slowCnt == 1)
			aiSkillModifierPercent = UnityEngine.Random.Range (50, 60);
		else
			aiSkillModifierPercent = UnityEngine.Random.Range (75, 100);

		// For example, 80 becomes 0.8, so a cap of 250 turns into 200.
		aiSkillModifier = Mathf.Clamp(aiSkillModifierPercent,1,100) / 100f;

		carNo = slowCnt;
		slowCnt++;

		car = GetComponent<Car>();

		aiSpeedSelector = GetComponent<AISpeedLimitsSelector>();

		if(!Global.isCurrTrackReversed)
		{
			NormalSpeedLimitsLoad();
		}
		else
		{
			ReversedSpeedLimitsLoad();
		}

		// Two helper objects are reused every frame by GetSteer and reparented to each waypoint in
		// turn.
		newWayPoint = new GameObject("NewWayPoint");
		helpTrackPosObj = new GameObject("HelpTrackPosObj");

		carController = GetComponent<CarController>();

		dt = GetComponent<Drivetrain>();

		GetPath();

		// Desert paths are sorted by name and have no root in slot 0, so they start at index 0.
		if(Global.raceData.trackInfo.track == TrackInfo.Track.Desert)
		{
			currentPathObj = 0;
		}
		else if(!Global.isCurrTrackReversed)
		{
			// Start at the point after the nearest one. Past the end, the index wraps to 2,
			// matching the wrap in GetSteer.
			currentPathObj = GetNearestPointIndex() + 1;
			if (currentPathObj >= path.Length)
				currentPathObj = 2;
		}
		else
		{
			// Reversed tracks aim at the point before the nearest one. Nearest index 1 gives 0,
			// which wraps to path.Length - 1.
			currentPathObj = GetNearestPointIndex() - 1;
			if (currentPathObj < 1)
				currentPathObj += path.Length - 1;
		}

		// The first section's cap, used without the skill factor. The first GetSteer applies the
		// factor, sees a lower cap and starts braking down to it.
		currMaxSpeed = speedLimitsArray[limitPosIndex + (3 * (currLimitIndex - 1))];
		prevMaxSpeed  = currMaxSpeed ;

		// Converts the doubled km/h cap back to m/s. For example, 250 / 2 / 3.6 ≈ 34.7.
		setSpeed = (currMaxSpeed / 2f) / 3.6f;

		if (dt != null)
			dt.veloLimit = setSpeed ;

		CreateDiagonalOrigins();

		// Rays test only the layer named "Car".
		oponentsLayer = 1 << LayerMask.NameToLayer("Car");

		// Stuck detection starts 4 seconds in, and the 10-second avoidance grace period in Update
		// starts counting only then.
		Invoke("StartStuckCheck",4f);

		Invoke("UpdateWayPointArray",2f);
	}

	void NormalSpeedLimitsLoad()
	{
		speedLimitsArray = aiSpeedSelector.SelectNormalSpeedLimitsArray(car) ?? speedLimitsArray;
	}

	void ReversedSpeedLimitsLoad()
	{
		speedLimitsArray = aiSpeedSelector.SelectReversedSpeedLimitsArray(car) ?? speedLimitsArray;
	}

	void UpdateWayPointArray()
	{
		if (path == null)
			GetPath();

		// Copies the non-null waypoints to the front in their order and leaves the nulls at the
		// end of an array of the same length.
		Transform[] unblockedPath = new Transform[path.Length];

		int co = 0;
		for (int i = 0; i < path.Length; i++) {
			if (path[i] != null) {
				unblockedPath[co] = path[i];
				co++;
			}
		}

		path = unblockedPath;
	}

	void CreateDiagonalOrigins()
	{
		// Ray origins at the two front corners. The left one yaws 355°, so its forward ray points
		// 5° left. The right one yaws 275°, and Update casts along its right axis (275 + 90 =
		// 365°), which points 5° right.
		leftFrontDiagonalHitObj = new GameObject("LeftFrontDiagonalHit");
		leftFrontDiagonalHitObj.transform.parent = transform;
		leftFrontDiagonalHitObj.transform.localPosition = new Vector3(-0.99f, -0.014f, 2.14f);
		leftFrontDiagonalHitObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 355f, 0f));

		rightFrontDiagonalHitObj = new GameObject("RightFrontDiagonalHit");
		rightFrontDiagonalHitObj.transform.parent = transform;
		rightFrontDiagonalHitObj.transform.localPosition = new Vector3(0.99f, -0.014f, 2.14f);
		rightFrontDiagonalHitObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 275f, 0f));
	}

	void GetPath()
	{
		// Recomputing clears any compaction that UpdateWayPointArray made earlier.
		path_objs = pathGroup.GetComponentsInChildren<Transform>();

		path = new  Transform[path_objs.Length];

		int a = 0;
		for (int pathIndex = 0; pathIndex < path_objs.Length; pathIndex++)
		{
			if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert)
			{
				// The pathGroup root is tagged "TrackPoints", so on desert tracks this filter
				// drops it. Only single points are kept, and any unused slots stay null at the
				// end.
				if (path_objs[pathIndex] != transform && path_objs[pathIndex].gameObject.tag.Equals("TrackSinglePoints"))
				{
					path[a] = path_objs[pathIndex];
					a++;
				}
			}
			else if (path_objs[pathIndex] != transform)
			{
				path[a] = path_objs[pathIndex];
				a++;
			}
		}

		// Desert paths get the track checkpoints placed first, and then the whole array is ordered
		// by name.
		if (Global.raceData.trackInfo.track == TrackInfo.Track.Desert)
		{
			SetPointsOrder();
			SortPathArray();
		}
	}

	void SetPointsOrder()
	{
		trackController = pathGroup.GetComponent<TrackController>();
		// Checkpoints come first and path entries follow, so any null slots from GetPath stay at
		// the end.
		Transform[] newPath = new Transform[path.Length + trackController.checkpoints.Length];
		int counter = 0;
		for(int index = 0; index< trackController.checkpoints.Length; index++)
		{
			newPath[counter] = trackController.checkpoints[index].gameObject.transform;
			// Names stay two digits below 100, so string order matches numeric order.
			if(counter < 10)
			{
				newPath[counter].gameObject.name = "Point0" + counter;
			}
			else
			{
				newPath[counter].gameObject.name = "Point" + counter;
			}

			counter++;
		}

		for(int index = 0; index< path.Length; index++)
		{
			newPath[counter] = path[index];
			counter++;
		}

		path = new Transform[path.Length + trackController.checkpoints.Length];

		path = newPath;
	}

	void SortPathArray()
	{
		GameObject temp = new GameObject ("tmp");
		print ("Temp is " + temp);
		// The variable only holds waypoints while swapping, so the placeholder object goes.
		Destroy(temp);
		// A pairwise exchange sort by name. It swaps only non-null entries, so null slots keep
		// their positions.
		for (int i = 0; i < path.Length; ++i)
		{
			for (int j = i + 1; j < path.Length; ++j)
			{
			if (path [i] != null && path [j] != null) {
				if (string.Compare (path [i].gameObject.name, path [j].gameObject.name) > 0)
				{
					temp = path [i].gameObject;
					path [i] = path [j];
					path [j] = temp.transform;
				}
			}
			}
		}
	}

	void Update()
	{
		bool isObstacle = false;
		bool isLeft = false;
		bool isSideCollision = false;

		// Velocity on the doubled km/h scale used by the limit table.
		float currSpeed = dt.velo * 2f * 3.6f;

		// The probe length grows with speed. At 20 m/s it is 144 / 5 = 28.8. When stopped or
		// rolling backward, it is 20.
		float hitLen = currSpeed / 5f;

		if (hitLen <= 0)
		{
			hitLen = 20f;
		}

		RaycastHit hit;
		// Three forward rays start at the car and 1 unit ahead and behind along world z. Each hit
		// sets isLeft, so a later ray's result replaces an earlier one.
		if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, transform.position.z + 1f), transform.forward, out hit, hitLen, oponentsLayer) && (hit.transform != transform))
		{
			Vector3 dir = (hit.transform.position - transform.position).normalized;
			{
				isObstacle = true;
				isLeft = IsToCloseToBound(hit, dir);

				// On a turn, a car closer than 3.5 along this ray makes GetSteer brake. A farther
				// hit clears that flag.
				if(isOnTurn)
				{
					if(hit.distance < 3.5f)
					{
						brakeOnTurn = true;
					}
					else
					{
						brakeOnTurn = false;
					}
				}

				// Cars pulling away are not avoided. A later ray may still set isObstacle again.
				bool ifOponentFaster = IsOponentFaster(hit);
				if(ifOponentFaster)
				{
					isObstacle = false;
				}
			}
		}

		RaycastHit hit2;
		if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, transform.position.z - 1f), transform.forward, out hit2, hitLen, oponentsLayer) && (hit2.transform != transform))
		{
			Vector3 dir =  (hit2.transform.position - transform.position).normalized;
			{
				isObstacle = true;
				isLeft = IsToCloseToBound(hit2, dir);

				if(isOnTurn)
				{
					if(hit2.distance < 3.5f)
					{
						brakeOnTurn = true;
					}
					else
					{
						brakeOnTurn = false;
					}
				}

				bool ifOponentFaster = IsOponentFaster(hit2);
				if(ifOponentFaster)
				{
					isObstacle = false;
				}
			}
		}

		RaycastHit hit3;
		if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.forward, out hit3, hitLen, oponentsLayer) && (hit3.transform != transform))
		{
			Vector3 dir =  (hit3.transform.position - transform.position).normalized;
			{
				isObstacle = true;
				isLeft = IsToCloseToBound(hit3, dir);

				if(isOnTurn)
				{
					if(hit3.distance < 3.5f)
					{
						brakeOnTurn = true;
					}
					else
					{
						brakeOnTurn = false;
					}
				}

				bool ifOponentFaster = IsOponentFaster(hit3);
				if(ifOponentFaster)
				{
					isObstacle = false;
				}
			}
		}

		RaycastHit hit4;
		// The diagonal rays come from the corner objects made in CreateDiagonalOrigins, so they
		// need Init to have run first.
		if (Physics.Raycast(leftFrontDiagonalHitObj.transform.position, leftFrontDiagonalHitObj.transform.forward, out hit4, hitLen, oponentsLayer) && (hit4.transform != transform))
		{
			Vector3 dir =  (hit4.transform.position - transform.position).normalized;
			{
				isObstacle = true;
				isLeft = IsToCloseToBound(hit4, dir);

				bool ifOponentFaster = IsOponentFaster(hit4);
				if(ifOponentFaster)
				{
					isObstacle = false;
				}
			}
		}

		RaycastHit hit5;
		if (Physics.Raycast(rightFrontDiagonalHitObj.transform.position, rightFrontDiagonalHitObj.transform.right, out hit5, hitLen, oponentsLayer) && (hit5.transform != transform))
		{
			Vector3 dir = (hit5.transform.position - transform.position).normalized;
			{
				isObstacle = true;
				isLeft = IsToCloseToBound(hit5, dir);

				bool ifOponentFaster = IsOponentFaster(hit5);
				if(ifOponentFaster)
				{
					isObstacle = false;
				}
			}
		}

		//Side collision detection
		RaycastHit hit6;
		// Side rays set the obstacle flag without checking the opponent's speed. A car to the left
		// sets isLeft true, and a car to the right sets it false.
		if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, transform.position.z), transform.right, out hit6, hitLen, oponentsLayer) && (hit6.transform != transform))
		{
			if (hit6.distance < 1.5f)
			{
				isSideCollision = true;
			}
			else
			{
				isSideCollision = false;
			}

			isObstacle = true;
			isLeft = false;
		}

		//Side collision detection
		RaycastHit hit7;
		if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y, transform.position.z), -transform.right, out hit7, hitLen, oponentsLayer) && (hit7.transform != transform))
		{
			if (hit7.distance < 1.5f)
			{
				isSideCollision = true;
			}
			else
			{
				isSideCollision = false;
			}

			isObstacle = true;
			isLeft = true;
		}

		// This check runs after all the rays, so on a turn it cancels any obstacle they found.
		if (currMaxSpeed <= turnMaxSpeed)
		{
			isObstacle = false;
			isOnTurn = true;
		}
		else
		{
			isOnTurn = false;
		}

		if(startStuckCheck)
		{
			// After 2 seconds in total below 0.2 m/s, the car reverses toward a waypoint near the
			// nearest one.
			if(dt.velo < 0.2f && !isReversing)
			{
				stuckTime+= Time.deltaTime;
				if(!isReversing && stuckTime > 2f)
				{
					currentPathObj = GetNearestPointIndex();
					stuckTime = 0f;
					isReversing = true;
					newThrottleVal = 0f;
					newBrakeVal = 1f;

					// These offsets pair with the ones in StopReverse. Normal tracks go -1 then
					// +2, Canyon goes +2 then -3, and other reversed tracks go +1 then -2.
					if(reversedReverse)
					{
						currentPathObj = currentPathObj + 2;
					}
					else if(!Global.isCurrTrackReversed)
					{
						currentPathObj = currentPathObj - 1;
					}
					else
						currentPathObj  = currentPathObj + 1;

					isOnTurn = false;
					brakeOnTurn = false ;
				}
			}

			// Avoidance is ignored for the first 10 seconds of frames after the stuck check
			// starts.
			if(timeFromStart < 10f)
			{
				timeFromStart+=Time.deltaTime;
				isObstacle = false;
				isLeft = false;
				isSideCollision = false;
			}
		}

		// Reversing ends after 3 seconds or within 2 units of the target. The throttle and brake
		// set at the start of reversing stay in place, because GetSteer skips its throttle logic
		// while reversing.
		if (isReversing)
		{
			reversingTime += Time.deltaTime;
			if (reversingTime > 3f)
			{
				StopReverse();
			}

			// An out-of-range or missing target skips GetSteer for this frame.
			if(currentPathObj < 0 || currentPathObj >= path.Length  )
			{
				return;
			}

			if(path[currentPathObj] == null)
			{
				return;
			}

			if (Vector3.Distance(path[currentPathObj].position,transform.position) < 2f)
			{
				StopReverse();
			}
		}

		GetSteer(isObstacle, isLeft,isSideCollision);
	}

	void StopReverse()
	{
		isReversing = false;
		reversingTime = 0f;

		newThrottleVal = 1f;
		newBrakeVal = 0f;

		// Switches back to driving forward and moves the index ahead of the point it reversed to.
		if(reversedReverse)
		{
			currentPathObj = currentPathObj - 3;
		}
		else if(!Global.isCurrTrackReversed)
		{
			currentPathObj = currentPathObj + 2;
		}
		else
			currentPathObj  = currentPathObj - 2;

		// Past either end of the path the index wraps as GetSteer's advance does.
		if (currentPathObj < 1)
			currentPathObj += path.Length - 1;
		else if (currentPathObj >= path.Length || path[currentPathObj] == null)
			currentPathObj = 2;
	}

	void StartStuckCheck()
	{
		startStuckCheck = true;
	}

	/// <summary>
	/// Decides which side to pass on by comparing the world z of the current waypoint and the hit
	/// car. For example, with the opponent ahead in z (dir.z ≥ 0), a waypoint 3 units further in z
	/// gives true. Out-of-range indices return false.
	/// </summary>
	bool IsToCloseToBound(RaycastHit hit, Vector3 dir)
	{
		bool isLeft = false;

		if(path == null || currentPathObj > path.Length - 1 || currentPathObj < 0 || path[currentPathObj] == null)
		{
			return false;
		}

		if(dir.z < 0)
		{
			if((path[currentPathObj].position.z - hit.transform.position.z) < -2.2f)
			{
				isLeft = false;
			}
			else
				isLeft = true;
		}
		else
		{
			if((path[currentPathObj].position.z - hit.transform.position.z) > 2.2f)
			{
				isLeft = true;
			}
			else
				isLeft = false;
		}

		return isLeft;
	}

	/// <summary>
	/// World z gap from this car to the hit car.
	/// </summary>
	float OponentHorizontalDif(RaycastHit oponentHit)
	{
		return oponentHit.transform.position.z - transform.position.z;
	}

	/// <summary>
	/// Returns true when the hit car is moving away relative to this one. For example, own velocity
	/// 30 and opponent 29 give 29 &gt; 28.2, so it is faster.
	/// </summary>
	bool IsOponentFaster(RaycastHit oponentHit)
	{
		// A hit with no transform or no Drivetrain counts as faster, so it never blocks.
		if(oponentHit.transform == null)
		{
			return true;
		}

		bool isFaster = false;
		float oponetVel = -1;

		// This local dt shadows the field, so the comparison below uses this.dt for the car's own
		// velocity.
		Drivetrain dt = oponentHit.transform.gameObject.GetComponent<Drivetrain>();

		if(dt == null)
		{
			return true;
		}
		oponetVel = dt.velo;

		if(oponetVel > speedDifParameter * this.dt.velo)
		{
			isFaster = true;
		}

		return isFaster;
	}

	/// <summary>
	/// Runs 3 seconds after avoidance starts and clears the latch. The next obstacle then schedules
	/// a new reset.
	/// </summary>
	void SetBack()
	{
		setNew = false;
		setNewInvoked = false;
	}

	//steering
	void GetSteer(bool isObstacle, bool isLeft,bool isSideCollision )
	{
		float lateralOffset = 0f;

		float currSpeed = dt.velo * 2f * 3.6f;

		if(path == null)
		{
			return;
		}

		if(path[currentPathObj] == null)
		{
			return;
		}

		// With both helpers parented to the waypoint, the local x of helpTrackPosObj is the car's
		// sideways offset in that waypoint's frame.
		newWayPoint.transform.parent = path[currentPathObj].transform;
		helpTrackPosObj.transform.parent = path[currentPathObj].transform;

		newWayPoint.transform.localPosition = new Vector3(0, 0, 0);

		helpTrackPosObj.transform.position = transform.position;
		helpTrackPosObj.transform.rotation = transform.rotation;

		if (carNo == ChangeCam.cnt)
		{
			lateralOffset = helpTrackPosObj.transform.localPosition.x - newWayPoint.transform.localPosition.x;
		}

		float sideShift = 0f;

		if (isObstacle == true)
		{
			setNew = true;;
		}

		// While latched, the aim point shifts 2.5 units right, or 3 units left if isLeft.
		if (setNew == true)
		{
			sideShift = 2.5f;
			if (isLeft == true)
			{
				sideShift = -3f;
			}

			if (setNewInvoked == false)
			{
				setNewInvoked = true;
				Invoke("SetBack", 3f);
			}
		}

		newWayPoint.transform.localPosition = new Vector3(sideShift, 0, 0);
		newWayPoint.transform.localRotation = Quaternion.Euler(Vector3.zero);
		newWayPoint.transform.localScale = new Vector3(1, 1, 1);

		// Mixed target: x from the waypoint, height from the car, and z from the shifted aim
		// point, expressed in the car's local space.
		Vector3 heading = transform.InverseTransformPoint(new Vector3(path[currentPathObj].position.x, transform.position.y, newWayPoint.transform.position.z));

		if ((isObstacle == false || isReversing == true) && isSideCollision == false)
		{
			// The sine of the angle to the target, in -1..1. A target dead ahead gives 0.
			newSteerNormalize = heading.x / heading.magnitude;
		}
		else
		{
			// A car at the side off-turn gets only a slight ±0.01 steer away from it.
			if (isSideCollision == true && isOnTurn == false)
			{
				if (isLeft)
				{
					newSteerNormalize = 0.01f;
				}
				else
				{
					newSteerNormalize = -0.01f;
				}
			}
			else
			{
				// Avoidance steers harder above 75% of turnMaxSpeed. With the default 150, that is
				// above 112.5.
				aggressionTurnFactor = 0.2f;

				float currVelo = dt.velo * 2f * 3.6f;
				if(currVelo > turnMaxSpeed * 0.75f)
				{
					aggressionTurnFactor = 0.4f;
				}

				if (isLeft == true)
				{
					// Avoidance steering fades as speed nears the section limit minus 50, and stops
					// there. For example, at 100 km/h with a 250 limit, 0.2 * (1 - 100 / 200) = 0.1.
					newSteerNormalize = -aggressionTurnFactor * Mathf.Max(0f, 1f- (dt.velo * 2 * 3.6f) / (currMaxSpeed - 50f));
				}
				else
				{
					newSteerNormalize = aggressionTurnFactor * Mathf.Max(0f, 1f - (dt.velo * 2 * 3.6f) / (currMaxSpeed - 50f));
				}
			}
		}

		// When far off the line at above 100 km/h, the car steers straight at the waypoint.
		// lateralOffset is only computed for the car the camera follows.
		if (lateralOffset > 2.3f && currSpeed > 100f)
		{
			newSteerNormalize = heading.x / heading.magnitude;
		}

		// 13.88 m/s is about 100 on the doubled scale.
		if (Global.raceData.trackInfo.track != TrackInfo.Track.Desert)
		{
			if (dt.velo < 13.88f)
			{
				distFromPath = 7f;
			}
			else
			{
				distFromPath = 20f;
			}
		}

		// The car must be moving, so a car that has stopped on a waypoint does not keep skipping
		// points.
		if (heading.magnitude <= distFromPath && dt.velo > 0.02f)
		{
			if(!Global.isCurrTrackReversed)
			{
				currentPathObj++;
				if (currentPathObj >= path.Length || path[currentPathObj] == null)
				{
					// After a lap, or onto the null slots left at the end of a desert path, the
					// index wraps to 2 rather than 0.
					currentPathObj = 2;
				}
			}
			else
			{
				// Reversed laps skip slot 0 and wrap to the last slot.
				currentPathObj--;
				if(currentPathObj == 0)
				{
					currentPathObj = path.Length - 1 ;
					pathObjReset = true;
				}
			}

			// When the index passes the current section's last index, the next section applies.
			// After the final triple (Length / 3 sections), the section number wraps to 1.
			if(!Global.isCurrTrackReversed)
			{
				if (currentPathObj > speedLimitsArray[1 + (3 * (currLimitIndex - 1))])
				{
					currLimitIndex++;

					if (currLimitIndex == (speedLimitsArray.Length / 3) + 1)  
					{
						currLimitIndex = 1;
					}
				}
			}
			else
			{
				// Reversed laps advance when the index drops below the section's bound. Right
				// after a wrap, an index above the bound also advances, but only once.
				if (currentPathObj < speedLimitsArray[1 + (3 * (currLimitIndex - 1))])
				{
					currLimitIndex++;

					if (currLimitIndex == (speedLimitsArray.Length / 3) + 1)  
					{
						currLimitIndex = 1;
					}
				}
				else if(pathObjReset && currentPathObj > speedLimitsArray[1 + (3 * (currLimitIndex - 1))])
				{
					pathObjReset = false;
					currLimitIndex++;

					if (currLimitIndex == (speedLimitsArray.Length / 3) + 1)
					{
						currLimitIndex = 1;
					}
				}
			}
		}

		int newMaxSpeed;

		int speedLimitPos = limitPosIndex + (3 * (currLimitIndex - 1));

		// The cap is truncated to an int. isSlow replaces it with a fixed slowSpeed that ignores
		// skill.
		newMaxSpeed =  (int)(speedLimitsArray[speedLimitPos] * aiSkillModifier);

		if (isSlow == true)
		{
			newMaxSpeed = slowSpeed;
		}

		if (newMaxSpeed != currMaxSpeed)
		{
			currMaxSpeed = newMaxSpeed;

			setSpeed = (currMaxSpeed / 2f) / 3.6f;
			// A raised cap lifts veloLimit at once. A lowered one waits for startBrakes to bring
			// the speed down first.
			if (currMaxSpeed < prevMaxSpeed)
			{
				startBrakes = true;
			}
			else
			{
				if (dt != null)
					dt.veloLimit = setSpeed ;
			}
			prevMaxSpeed  = currMaxSpeed ;
		}

		// setSpeed is zero only when the cap is zero, and then the throttle and brake keep their
		// last values.
		if (setSpeed != 0)
		{
			// Below the target speed, the car uses full throttle, or 0.3 throttle with 0.7 brake
			// when braking on a turn.
			if (dt.velo <= setSpeed && startBrakes == false)
			{
				if (isReversing == false)
				{
					if(brakeOnTurn == true)
					{
						newThrottleVal = 0.3f;
						newBrakeVal = 0.7f;

						// Desert turns schedule UnlockThrottle to restore full throttle 3 seconds
						// later.
						if(Global.raceData.trackInfo.track == TrackInfo.Track.Desert)
						{
							Invoke("UnlockThrottle",3f);
						}
					}
					else
					{
						newThrottleVal = 1f;
						newBrakeVal = 0f;
					}
				}
			}
			else if (startBrakes == true)
			{
				// Coasts with half brake until the speed reaches the new target. Only then does
				// the lower veloLimit apply.
				if (isReversing == false)
				{
					newThrottleVal = 0;
					newBrakeVal = 0.5f;
				}

				if (dt.velo <= setSpeed)
				{
					if (dt != null)
						dt.veloLimit = setSpeed ;
					startBrakes = false;
				}
			}
			else if (brakeOnTurn == true)
			{
				// Above the target speed with no cap change, throttle changes only when braking on
				// a turn.
				newThrottleVal = 0.3f;
				newBrakeVal = 0.7f;
			}
		}
	}

	/// <summary>
	/// Resets turn braking and gives full throttle.
	/// </summary>
	void UnlockThrottle()
	{
		newThrottleVal = 1f;
		newBrakeVal = 0f;
		brakeOnTurn = false;
	}

	/// <summary>
	/// Returns the index of the closest waypoint by squared distance. If nothing is found it
	/// returns int.MaxValue.
	/// </summary>
	int GetNearestPointIndex()
	{
		// Desert paths are rebuilt and re-sorted on every call.
		if (path == null || Global.raceData.trackInfo.track == TrackInfo.Track.Desert)
			GetPath();

		float closestDist = float.PositiveInfinity;
		GameObject closestObject = null;
		int index = int.MaxValue;
		if (path != null)
		{
			if(Global.raceData.trackInfo.track == TrackInfo.Track.Desert)
			{
				for (int pathIndex = 0; pathIndex < path.Length; pathIndex++)
				{
					if (path[pathIndex] != null)
					{
						Vector3 diffPath = path[pathIndex].transform.position;

						float dist = (diffPath - transform.position).sqrMagnitude;

						if (dist < closestDist)
						{
							closestObject = path[pathIndex].gameObject;
							closestDist = dist;
							index = pathIndex;
						}
					}
				}
			}
			else
			{
				// Searches path_objs, which includes the root at 0, so a car nearest the root gets
				// index 0.
				for (int pathIndex = 0; pathIndex < path_objs.Length; pathIndex++)
				{
					Vector3 diffPath = path_objs[pathIndex].transform.position;

					float dist = (diffPath - transform.position).sqrMagnitude;

					if (dist < closestDist)
					{
						closestObject = path_objs[pathIndex].gameObject;
						closestDist = dist;
						index = pathIndex;
					}
				}
			}
		}

		return index;
	}
}
