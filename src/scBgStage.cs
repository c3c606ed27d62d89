using ELNOVO.util;
using UnityEngine;

public class scBgStage : MonoBehaviour {

    GameObject gobgStage;

	// Use this for initialization
	void Awake () {

        // This runs in Awake, so iSelectStage must already be set. For example, stage 3 loads
        // "bg_stage003".
        gobgStage = Utils.LoadPrefabTA("ingame/UI/bg_stage" + TA.Global.scGlobal.iSelectStage.ToString("000"));

	}

	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
