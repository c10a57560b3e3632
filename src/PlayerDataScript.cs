/*
 * Keeps the player's progress for five stages of nine levels each, plus fixed figures for every
 * level, in one instance kept across scene loads. Progress for each stage is a StageStatus written
 * with BinaryFormatter to its own file under Application.persistentDataPath, from savedData100.dat
 * to savedData500.dat. tempStageStatus is the shared working record. A loadN call fills it from
 * stage N's file, or with defaults when that file is absent. Other code then changes its flags,
 * and the matching saveN writes it back as stage N. Every read goes through StageStatusBinder.
 */
using UnityEngine;

using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class PlayerDataScript : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to run Awake. Other code reaches the save and load methods through
	/// it.
	/// </summary>
	public static PlayerDataScript pds;

	/// <summary>
	/// Last record read or written for each stage by that stage's load or save method. Each stays
	/// null until one of those methods runs, except stage five, which Awake loads.
	/// </summary>
	public StageStatus stageOneStatus;
	public StageStatus stageTwoStatus;
	public StageStatus stageThreeStatus;
	public StageStatus stageFourStatus;
	public StageStatus stageFiveStatus;

	/// <summary>
	/// Working copy that loads fill and saves read. Every assignment here gives it a fresh object
	/// rather than one of the stageXStatus records, so changing its flags leaves the stored record
	/// untouched until the next save.
	/// </summary>
	public StageStatus tempStageStatus;

	/// <summary>
	/// The first digit of each name matches the stageNo passed to its constructor. These objects
	/// are rebuilt in every Awake and are never written to disk.
	/// </summary>
	public Level level101;
	public Level level102;
	public Level level103;
	public Level level104;
	public Level level105;
	public Level level106;
	public Level level107;
	public Level level108;
	public Level level109;

	public Level level201;
	public Level level202;
	public Level level203;
	public Level level204;
	public Level level205;
	public Level level206;
	public Level level207;
	public Level level208;
	public Level level209;

	public Level level301;
	public Level level302;
	public Level level303;
	public Level level304;
	public Level level305;
	public Level level306;
	public Level level307;
	public Level level308;
	public Level level309;

	public Level level401;
	public Level level402;
	public Level level403;
	public Level level404;
	public Level level405;
	public Level level406;
	public Level level407;
	public Level level408;
	public Level level409;

	public Level level501;
	public Level level502;
	public Level level503;
	public Level level504;
	public Level level505;
	public Level level506;
	public Level level507;
	public Level level508;
	public Level level509;
	
	/// <summary>
	/// Destroy only schedules removal, so the level setup and save-file check below still run for a
	/// duplicate before it goes.
	/// </summary>
	void Awake(){
		if(pds == null){
			DontDestroyOnLoad(gameObject);
			pds = this;
		}else if(pds != this){
			Destroy(gameObject);
		}

		// Arguments run stageNo, totalLoots, totalMoves, totalSeen, totalEnemies, saved. For
		// example, level103 is stage 1 with 3 loots, 37 moves, 1 seen and 5 enemies. Every level
		// here starts with totalSeen 1 and saved false.
		level101 = new Level(1, 1, 14, 1, 1, false);
		level102 = new Level(1, 1, 10, 1, 3, false);
		level103 = new Level(1, 3, 37, 1, 5, false);
		level104 = new Level(1, 1, 14, 1, 2, false);
		level105 = new Level(1, 2, 29, 1, 5, false);
		level106 = new Level(1, 1, 24, 1, 6, false);
		level107 = new Level(1, 1, 17, 1, 3, false);
		level108 = new Level(1, 2, 21, 1, 5, false);
		level109 = new Level(1, 1, 19, 1, 8, false);

		level201 = new Level(2, 1, 12, 1, 4, false);
		level202 = new Level(2, 1, 20, 1, 5, false);
		level203 = new Level(2, 1, 18, 1, 4, false);
		level204 = new Level(2, 2, 15, 1, 6, false);
		level205 = new Level(2, 2, 23, 1, 5, false);
		level206 = new Level(2, 2, 31, 1, 9, false);
		level207 = new Level(2, 1, 8, 1, 2, false);
		level208 = new Level(2, 1, 25, 1, 2, false);
		level209 = new Level(2, 2, 28, 1, 6, false);

		level301 = new Level(3, 2, 21, 1, 4, false);
		level302 = new Level(3, 2, 25, 1, 6, false);
		level303 = new Level(3, 2, 24, 1, 5, false);
		level304 = new Level(3, 2, 15, 1, 5, false);
		level305 = new Level(3, 2, 41, 1, 11, false);
		level306 = new Level(3, 2, 44, 1, 12, false);
		level307 = new Level(3, 1, 24, 1, 10, false);
		level308 = new Level(3, 3, 48, 1, 15, false);
		level309 = new Level(3, 2, 32, 1, 14, false);

		level401 = new Level(4, 1, 22, 1, 13, false);
		level402 = new Level(4, 1, 44, 1, 16, false);
		level403 = new Level(4, 2, 28, 1, 18, false);
		level404 = new Level(4, 2, 49, 1, 21, false);
		level405 = new Level(4, 1, 45, 1, 18, false);
		level406 = new Level(4, 1, 27, 1, 17, false);
		level407 = new Level(4, 3, 86, 1, 20, false);
		level408 = new Level(4, 1, 23, 1, 12, false);
		level409 = new Level(4, 3, 39, 1, 14, false);

		level501 = new Level(5, 2, 30, 1, 11, false);
		level502 = new Level(5, 3, 36, 1, 11, false);
		level503 = new Level(5, 2, 23, 1, 9, false);
		level504 = new Level(5, 1, 18, 1, 9, false);
		level505 = new Level(5, 3, 40, 1, 8, false);
		level506 = new Level(5, 1, 30, 1, 10, false);
		level507 = new Level(5, 1, 22, 1, 11, false);
		level508 = new Level(5, 2, 51, 1, 13, false);
		level509 = new Level(5, 4, 41, 1, 11, false);

		// Only the stage-five file is created here, holding stage 5 locked with all levels
		// unsaved. Files for the other stages are not created, so their loads fall back to
		// defaults until a save runs. Either branch ends in load500, so stageFiveStatus is filled
		// before Start.
		if(!File.Exists(Application.persistentDataPath + "/savedData500.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Create(Application.persistentDataPath + "/savedData500.dat");

			pds.stageFiveStatus = new StageStatus(5, true, false, false, false, false, false, false, false, false, false, false);

			bf.Serialize(file, pds.stageFiveStatus);
			file.Close();

			load500();
		}else{
			load500();
		}
	}

	// Use this for initialization
	void Start () {
		// Start runs after Awake, so this replaces the stage-five copy that load500 just put in
		// tempStageStatus with a stage 0 record: locked, nothing saved. stageFiveStatus keeps the
		// loaded values. A loadN call is needed before tempStageStatus reflects a real stage.
		tempStageStatus = new StageStatus(0, true, false, false, false, false, false, false, false, false, false, false);
	}
	
	// Update is called once per frame
	void Update () {
		// While this object lives, pressing Z in any scene loads the scene named Level102 through
		// Application.LoadLevel.
		if(Input.GetKeyDown(KeyCode.Z)){
			Application.LoadLevel("Level102");
		}
	}

	/// <summary>
	/// Stage one is always written as unlocked (false) with stage number 1, whatever
	/// tempStageStatus holds for those fields. Only the nine level flags and nextStageUnlock are
	/// taken from it. File.Create replaces any earlier file, so each save is a full overwrite, not
	/// a merge.
	/// </summary>
	public void save100(){
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/savedData100.dat");

		stageOneStatus = new StageStatus(1, false, 
		                                 tempStageStatus.lvlOneSaved, 
		                                 tempStageStatus.lvlTwoSaved,
		                                 tempStageStatus.lvlThreeSaved,
		                                 tempStageStatus.lvlFourSaved,
		                                 tempStageStatus.lvlFiveSaved,
		                                 tempStageStatus.lvlSixSaved,
		                                 tempStageStatus.lvlSevenSaved,
		                                 tempStageStatus.lvlEightSaved,
		                                 tempStageStatus.lvlNineSaved,
		                                 tempStageStatus.nextStageUnlock);

		bf.Serialize(file, stageOneStatus);
		file.Close();
	}

	/// <summary>
	/// When the file exists, its record goes into stageOneStatus and a field-by-field copy goes
	/// into tempStageStatus. The finally closes the stream even if Deserialize throws. Such an
	/// exception, including the binder's SerializationException, reaches the caller and leaves
	/// tempStageStatus unchanged.
	/// </summary>
	public void load100(){
		if(File.Exists(Application.persistentDataPath + "/savedData100.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new StageStatusBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/savedData100.dat", FileMode.Open);
			try{
				stageOneStatus = (StageStatus)bf.Deserialize(file);
			}finally{
				file.Close();
			}
			
			// The stage number copied here is whatever the file holds. It is not forced to 1.
			tempStageStatus = new StageStatus(stageOneStatus.stageNo, 
			                                  stageOneStatus.isStageLocked,
			                                  stageOneStatus.lvlOneSaved,
			                                  stageOneStatus.lvlTwoSaved, 
			                                  stageOneStatus.lvlThreeSaved, 
			                                  stageOneStatus.lvlFourSaved, 
			                                  stageOneStatus.lvlFiveSaved,
			                                  stageOneStatus.lvlSixSaved,                             
			                                  stageOneStatus.lvlSevenSaved,
			                                  stageOneStatus.lvlEightSaved,
			                                  stageOneStatus.lvlNineSaved,
			                                  stageOneStatus.nextStageUnlock);
		}else{
			// With no file, stage one defaults to unlocked with no levels saved. Stages two to
			// five default to locked.
			tempStageStatus = new StageStatus(1, false, false, false, false, false, false, false, false, false, false, false);
		}
	}

	/// <summary>
	/// Unlike save100, this takes isStageLocked from tempStageStatus, and it always stamps stage
	/// number 2. It writes whatever tempStageStatus holds, so the caller must load stage two first.
	/// Calling this right after load100 would store stage one's flags in savedData200.dat as stage
	/// 2.
	/// </summary>
	public void save200(){
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/savedData200.dat");
		
		stageTwoStatus = new StageStatus(2, tempStageStatus.isStageLocked, 
		                                 tempStageStatus.lvlOneSaved, 
		                                 tempStageStatus.lvlTwoSaved,
		                                 tempStageStatus.lvlThreeSaved,
		                                 tempStageStatus.lvlFourSaved,
		                                 tempStageStatus.lvlFiveSaved,
		                                 tempStageStatus.lvlSixSaved,
		                                 tempStageStatus.lvlSevenSaved,
		                                 tempStageStatus.lvlEightSaved,
		                                 tempStageStatus.lvlNineSaved,
		                                 tempStageStatus.nextStageUnlock);

		bf.Serialize(file, stageTwoStatus);
		file.Close();
	}

	/// <summary>
	/// Same steps as load100, applied to savedData200.dat. The fallback record is stage 2, locked,
	/// with no levels saved.
	/// </summary>
	public void load200(){
		if(File.Exists(Application.persistentDataPath + "/savedData200.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new StageStatusBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/savedData200.dat", FileMode.Open);
			try{
				stageTwoStatus = (StageStatus)bf.Deserialize(file);
			}finally{
				file.Close();
			}
			
			tempStageStatus = new StageStatus(stageTwoStatus.stageNo,
			                                  stageTwoStatus.isStageLocked, 
			                                  stageTwoStatus.lvlOneSaved, 
			                                  stageTwoStatus.lvlTwoSaved, 
			                                  stageTwoStatus.lvlThreeSaved, 
			                                  stageTwoStatus.lvlFourSaved, 
			                                  stageTwoStatus.lvlFiveSaved,
			                                  stageTwoStatus.lvlSixSaved,                             
			                                  stageTwoStatus.lvlSevenSaved,
			                                  stageTwoStatus.lvlEightSaved,
			                                  stageTwoStatus.lvlNineSaved,
			                                  stageTwoStatus.nextStageUnlock);
		}else{
			tempStageStatus = new StageStatus(2, true, false, false, false, false, false, false, false, false, false, false);
		}
	}

	/// <summary>
	/// Same as save200 for stage three. The stage number is fixed at 3 and every other field comes
	/// from tempStageStatus, so stage three must be the last one loaded.
	/// </summary>
	public void save300(){
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/savedData300.dat");
		
		stageThreeStatus = new StageStatus(3, tempStageStatus.isStageLocked, 
		                                   tempStageStatus.lvlOneSaved, 
		                                   tempStageStatus.lvlTwoSaved,
		                                   tempStageStatus.lvlThreeSaved,
		                                   tempStageStatus.lvlFourSaved,
		                                   tempStageStatus.lvlFiveSaved,
		                                   tempStageStatus.lvlSixSaved,
		                                   tempStageStatus.lvlSevenSaved,
		                                   tempStageStatus.lvlEightSaved,
		                                   tempStageStatus.lvlNineSaved,
		                                   tempStageStatus.nextStageUnlock);
		
		bf.Serialize(file, stageThreeStatus);
		file.Close();
	}

	/// <summary>
	/// Same steps as load100, applied to savedData300.dat. The fallback is stage 3, locked, with
	/// nothing saved.
	/// </summary>
	public void load300(){
		if(File.Exists(Application.persistentDataPath + "/savedData300.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new StageStatusBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/savedData300.dat", FileMode.Open);
			try{
				stageThreeStatus = (StageStatus)bf.Deserialize(file);
			}finally{
				file.Close();
			}
			
			tempStageStatus = new StageStatus(stageThreeStatus.stageNo, 
			                                  stageThreeStatus.isStageLocked,
			                                  stageThreeStatus.lvlOneSaved, 
			                                  stageThreeStatus.lvlTwoSaved, 
			                                  stageThreeStatus.lvlThreeSaved, 
			                                  stageThreeStatus.lvlFourSaved, 
			                                  stageThreeStatus.lvlFiveSaved,
			                                  stageThreeStatus.lvlSixSaved,                             
			                                  stageThreeStatus.lvlSevenSaved,
			                                  stageThreeStatus.lvlEightSaved,
			                                  stageThreeStatus.lvlNineSaved,
			                                  stageThreeStatus.nextStageUnlock);
		}else{
			tempStageStatus = new StageStatus(3, true, false, false, false, false, false, false, false, false, false, false);
		}
	}

	/// <summary>
	/// Writes tempStageStatus as stage 4 into savedData400.dat, replacing any earlier file. The
	/// lock state comes from tempStageStatus.
	/// </summary>
	public void save400(){
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/savedData400.dat");
		
		stageFourStatus = new StageStatus(4, tempStageStatus.isStageLocked, 
		                                  tempStageStatus.lvlOneSaved, 
		                                  tempStageStatus.lvlTwoSaved,
		                                  tempStageStatus.lvlThreeSaved,
		                                  tempStageStatus.lvlFourSaved,
		                                  tempStageStatus.lvlFiveSaved,
		                                  tempStageStatus.lvlSixSaved,
		                                  tempStageStatus.lvlSevenSaved,
		                                  tempStageStatus.lvlEightSaved,
		                                  tempStageStatus.lvlNineSaved,
		                                  tempStageStatus.nextStageUnlock);
		
		bf.Serialize(file, stageFourStatus);
		file.Close();
	}

	/// <summary>
	/// Same steps as load100, applied to savedData400.dat. The fallback is stage 4, locked, with
	/// nothing saved.
	/// </summary>
	public void load400(){
		if(File.Exists(Application.persistentDataPath + "/savedData400.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new StageStatusBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/savedData400.dat", FileMode.Open);
			try{
				stageFourStatus = (StageStatus)bf.Deserialize(file);
			}finally{
				file.Close();
			}
			
			tempStageStatus = new StageStatus(stageFourStatus.stageNo, 
			                                  stageFourStatus.isStageLocked,
			                                  stageFourStatus.lvlOneSaved, 
			                                  stageFourStatus.lvlTwoSaved, 
			                                  stageFourStatus.lvlThreeSaved, 
			                                  stageFourStatus.lvlFourSaved, 
			                                  stageFourStatus.lvlFiveSaved,
			                                  stageFourStatus.lvlSixSaved,                             
			                                  stageFourStatus.lvlSevenSaved,
			                                  stageFourStatus.lvlEightSaved,
			                                  stageFourStatus.lvlNineSaved,
			                                  stageFourStatus.nextStageUnlock);
		}else{
			tempStageStatus = new StageStatus(4, true, false, false, false, false, false, false, false, false, false, false);
		}
	}

	/// <summary>
	/// Replaces the file Awake writes on first run. The stored record is then whatever
	/// tempStageStatus held, stamped as stage 5.
	/// </summary>
	public void save500(){
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/savedData500.dat");
		
		stageFiveStatus = new StageStatus(5, tempStageStatus.isStageLocked, 
		                                   tempStageStatus.lvlOneSaved, 
		                                   tempStageStatus.lvlTwoSaved,
		                                   tempStageStatus.lvlThreeSaved,
		                                   tempStageStatus.lvlFourSaved,
		                                   tempStageStatus.lvlFiveSaved,
		                                   tempStageStatus.lvlSixSaved,
		                                   tempStageStatus.lvlSevenSaved,
		                                   tempStageStatus.lvlEightSaved,
		                                   tempStageStatus.lvlNineSaved,
		                                   tempStageStatus.nextStageUnlock);
		
		bf.Serialize(file, stageFiveStatus);
		file.Close();
	}

	/// <summary>
	/// Awake calls this on every start-up. Same steps as load100, applied to savedData500.dat.
	/// </summary>
	public void load500(){
		if(File.Exists(Application.persistentDataPath + "/savedData500.dat")){
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new StageStatusBinder();
			FileStream file = File.Open(Application.persistentDataPath + "/savedData500.dat", FileMode.Open);
			try{
				stageFiveStatus = (StageStatus)bf.Deserialize(file);
			}finally{
				file.Close();
			}
			
			tempStageStatus = new StageStatus(stageFiveStatus.stageNo, 
			                                  stageFiveStatus.isStageLocked,
			                                  stageFiveStatus.lvlOneSaved, 
			                                  stageFiveStatus.lvlTwoSaved, 
			                                  stageFiveStatus.lvlThreeSaved, 
			                                  stageFiveStatus.lvlFourSaved, 
			                                  stageFiveStatus.lvlFiveSaved,
			                                  stageFiveStatus.lvlSixSaved,                             
			                                  stageFiveStatus.lvlSevenSaved,
			                                  stageFiveStatus.lvlEightSaved,
			                                  stageFiveStatus.lvlNineSaved,
			                                  stageFiveStatus.nextStageUnlock);
		}else{
			// This default matches the record Awake writes when the file is missing: stage 5,
			// locked, with no levels saved.
			tempStageStatus = new StageStatus(5, true, false, false, false, false, false, false, false, false, false, false);
		}
	}
}

/// <summary>
/// BinaryFormatter asks BindToType for each type named in the stream. This binder returns
/// StageStatus when the full type name matches, whatever the assembly name, and throws for any
/// other name, which stops the load in the calling loadN method.
/// </summary>
sealed class StageStatusBinder : SerializationBinder {
	public override System.Type BindToType(string assemblyName, string typeName){
		if(typeName == typeof(StageStatus).FullName){
			return typeof(StageStatus);
		}
		throw new SerializationException("Unexpected type in save data: " + typeName);
	}
}

/// <summary>
/// Fixed figures for one level, built in Awake. The class is not marked Serializable, and the save
/// methods never write it.
/// </summary>
public class Level{
	public int stageNo;
	public int totalLoots;
	public int totalMoves;
	public int totalSeen;
	public int totalEnemies;
	public bool saved;
	
	public Level(int stageNo, int totalLoots, int totalMoves, int totalSeen, int totalEnemies, bool saved){
		this.stageNo = stageNo;
		this.totalLoots = totalLoots;
		this.totalMoves = totalMoves;
		this.totalSeen = totalSeen;
		this.totalEnemies = totalEnemies;
		this.saved = saved;
	}
}

/// <summary>
/// Saved progress for one stage: its lock state, a saved flag for each of its nine levels, and
/// nextStageUnlock. Serializable lets BinaryFormatter store all its fields. Renaming or retyping a
/// field changes the stored layout, so files written before such a change may no longer load.
/// </summary>
[System.Serializable]
public class StageStatus{
	public int stageNo;
	public bool isStageLocked;

	public bool lvlOneSaved;
	public bool lvlTwoSaved;
	public bool lvlThreeSaved;
	public bool lvlFourSaved;
	public bool lvlFiveSaved;
	public bool lvlSixSaved;
	public bool lvlSevenSaved;
	public bool lvlEightSaved;
	public bool lvlNineSaved;

	public bool nextStageUnlock;

	/// <summary>
	/// Arguments follow field order: stage number, isStageLocked, the nine level flags from one to
	/// nine, then nextStageUnlock. Every call here passes all twelve positionally, so swapping two
	/// bools still compiles but files progress under the wrong level.
	/// </summary>
	public StageStatus(int stageNo, bool isStageLocked, bool lvlOneSaved, bool lvlTwoSaved, bool lvlThreeSaved, bool lvlFourSaved, bool lvlFiveSaved, bool lvlSixSaved, bool lvlSevenSaved, bool lvlEightSaved, bool lvlNineSaved, bool nextStageUnlock){
		this.stageNo = stageNo;
		this.isStageLocked = isStageLocked;
		this.lvlOneSaved = lvlOneSaved;
		this.lvlTwoSaved = lvlTwoSaved;
		this.lvlThreeSaved = lvlThreeSaved;
		this.lvlFourSaved = lvlFourSaved;
		this.lvlFiveSaved = lvlFiveSaved;
		this.lvlSixSaved = lvlSixSaved;
		this.lvlSevenSaved = lvlSevenSaved;
		this.lvlEightSaved = lvlEightSaved;
		this.lvlNineSaved = lvlNineSaved;
		this.nextStageUnlock = nextStageUnlock;
	}
}
