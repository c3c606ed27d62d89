using UnityEngine;

public class SpringJointedPlayer : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        FindBuddy();
	}

    void FindBuddy()
    {
        SpringJoint2D S = GetComponent<SpringJoint2D>();
        // An object named PlayerBall with a Rigidbody2D must exist when this Awake runs.
        Rigidbody2D C = GameObject.Find("PlayerBall").GetComponent<Rigidbody2D>();
        S.connectedBody = C;
    }

    public void SetDistance()
    {
        SpringJoint2D S = GetComponent<SpringJoint2D>();
        // The spring's rest length becomes the current gap, so it holds the present spacing.
        Debug.Log((S.distance=Vector3.Distance(S.connectedBody.transform.position, this.transform.position)) + " : " + S.distance);
    }
}
