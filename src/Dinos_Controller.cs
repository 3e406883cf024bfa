using System.Collections;
using UnityEngine;

/// <summary>
/// Script controls dinosaur movements and emotions.
/// </summary>

public class Dinos_Controller : MonoBehaviour{

	/// <summary>
	/// The order of these values is part of the animator setup, because Update sends the state's
	/// index as "AnimCount". Inserting or reordering values changes which animation each state
	/// plays.
	/// </summary>
	public enum Dino_State{
		/// <summary>
		/// Dinosaur standing still and breathing.
		/// </summary>
		Idle,
		/// <summary>
		/// Dinosaur walking.
		/// </summary>
		Walk,
		/// <summary>
		/// Dinosaur running.
		/// </summary>
		Run,
		/// <summary>
		/// Dinosaur is hurt.
		/// </summary>
		Hurt,
		/// <summary>
		/// Dinosaur attacking.
		/// </summary>
		Attack,
		/// <summary>
		/// Dinosaur died from a headshot.
		/// </summary>
		HeadShot_Dead,
		/// <summary>
		/// Dinosaur died from a body hit.
		/// </summary>
		Normal_Dead,
		/// <summary>
		/// Dinosaur eating leaves.
		/// </summary>
		Eat}

	/// <summary>
	/// Current dinosaur state, passed to the animator.
	/// </summary>
	public Dino_State m_CurrentDinoState;	
	/// <summary>
	/// Animator.
	/// </summary>
	public Animator Dino_Animator;
	/// <summary>
	/// Target for dinosaurus. Dinosaur will be walking into.
	/// </summary>
	public GameObject Target;
	/// <summary>
	/// Endpoint.
	/// </summary>
	public GameObject Endpoint;
	
	
	/// <summary>
	/// Health.
	/// </summary>
	public float mf_Health;

	/// <summary>
	/// Speed of walking.
	/// </summary>
	public float mf_WalkSpeed;

	/// <summary>
	/// Speed of running.
	/// </summary>
	public float mf_RunSpeed;

	/// <summary>
	/// Delay before moving.
	/// </summary>
	public float mf_StartDelay;

	/// <summary>
	/// Time to wait before going to the endpoint.
	/// </summary>
	public float mf_WaitTime;

	/// <summary>
	/// Speed of animation while walking.
	/// </summary>
	public float Animspeed_Walk;

	/// <summary>
	/// Speed of animation while running.
	/// </summary>
	public float Animspeed_Run;

	/// <summary>
	/// Mark of running away from player.
	/// </summary>
	public bool Is_RunAway;

	/// <summary>
	/// Mark of attacking player.
	/// </summary>
	public bool Is_Attack;

	/// <summary>
	/// Mark of player's headshot.
	/// </summary>
	public bool Is_HeadShot;

	/// <summary>
	/// Mark of player's body shot.
	/// </summary>
	public bool Is_BodyShot;

    /// <summary>
    /// Mark of being already hurt.
    /// </summary>
    public bool Is_AlreadyHurt = false;

	/// <summary>
	/// Distance between player and dinosaur.
	/// </summary>
	private float DistBw_Player;

	/// <summary>
	/// Distance to start attacking player.
	/// </summary>
	public float Attack_Dist;
	/// <summary>
	/// Distance between two objects.
	/// </summary>
	float Distance = 0;

	void Awake(){

	}

	void Start(){
        //Animator
        Dino_Animator = this.GetComponent<Animator>();

        if (m_CurrentDinoState == Dino_State.Idle || m_CurrentDinoState == Dino_State.Run) {
            InvokeRepeating("MoveTo_Point", mf_StartDelay, 0.01f);
        }
            
    }

    void Call_LF () {

    }
		

	/// <summary>
	/// Update.
	/// </summary>
	void Update () {

        //Dinosaur's emotions description
        Dino_Animator.SetInteger("AnimCount",(int)m_CurrentDinoState);
	}

    ///<summary>
    ///Dinosaus movements while arriving and waiting for train.
    ///</summary>
    IEnumerator MakewayforTrain(){
		yield return new WaitForSeconds(mf_WaitTime);
		InvokeRepeating ("MoveDinoaway", mf_StartDelay, 0.01f);
	}

    ///<summary>
    ///Dinosaus movements while going to the endpoint.
    ///</summary>
    private void MoveDinoaway () {

		m_CurrentDinoState = Dino_State.Run;

        StopCoroutine("MakewayforTrain");
        Dino_Animator.speed = 1;
        transform.LookAt (Endpoint.transform);

        Distance = Vector3.Distance (transform.position, Endpoint.transform.position);
		if (Distance <= 0.3f) {
			CancelInvoke ("MoveDinoaway");

			// Random from 0 to 1
			int RandomCount = Random.Range (0, 2);
			if (RandomCount == 0) {
				m_CurrentDinoState = Dino_State.Idle;
                Dino_Animator.speed = 0.25f;
                Debug.Log ("CurrentDinoState---" + m_CurrentDinoState);
			} 
			else {
				m_CurrentDinoState = Dino_State.Eat;
                Dino_Animator.speed = 0.25f;
                Debug.Log ("CurrentDinoState---" + m_CurrentDinoState);
			}
		} else {
			if (m_CurrentDinoState == Dino_State.Run)
				m_CurrentDinoState = Dino_State.Run;
			else
				m_CurrentDinoState = Dino_State.Walk;

			transform.position = Vector3.MoveTowards (transform.position, Endpoint.transform.position, mf_RunSpeed * Time.deltaTime);
		}
	}

    ///<summary>
    ///Dinosaus movements while going towards train.
    ///</summary>
    private void MoveTo_Point() {
        transform.LookAt(Target.transform);

		Distance = Vector3.Distance (transform.position, Target.transform.position);

		if (m_CurrentDinoState == Dino_State.Idle) {
            Dino_Animator.speed = Animspeed_Walk;
		}
		if (Distance <= 0.3f) {
			CancelInvoke ("MoveTo_Point");
			// Random from 0 to 1
			int RandomCount = Random.Range (0, 2);
			if (RandomCount == 0) {
				m_CurrentDinoState = Dino_State.Idle;
                Dino_Animator.speed = 0.25f;
                Debug.Log ("CurrentDinoState---" + m_CurrentDinoState);
                StartCoroutine("MakewayforTrain");
            } else {
				m_CurrentDinoState = Dino_State.Eat;
                Dino_Animator.speed = 0.25f;
                Debug.Log ("CurrentDinoState---" + m_CurrentDinoState);
                StartCoroutine("MakewayforTrain");
            } 
		} else {
			if (m_CurrentDinoState == Dino_State.Run)
				m_CurrentDinoState = Dino_State.Run;
			else
				m_CurrentDinoState = Dino_State.Walk;

            transform.position = Vector3.MoveTowards(transform.position, Target.transform.position, mf_WalkSpeed * Time.deltaTime);
            
		}
        

    }

    
}
