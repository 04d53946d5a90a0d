/*
 * Drives the player through a Rigidbody: J adds a charge while freezing the player for a second,
 * Space spends a charge on a burst jump, and A or D accelerate sideways. Charge_Time and Jump_Time
 * are countdown timers that gate input. Each charge also calls Twist.Start at the player's x, and
 * touching a Death_01 object loads the Result scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(CapsuleCollider))]
[RequireComponent(typeof(Renderer))]

public class Move : MonoBehaviour
{
	[Header("通常移動の速度加算値（一秒あたり）")]
	public float MOVE_SPEED_ADD = 8.0f;

	[Header("通常移動の速さ最大値")]
	public float MOVE_SPEED_MAX = 4.0f;

	[Header("ジャンプ1回の力")]
	public float JUMP_SPEED = 3200.0f;

	[Header("ジャンプモーション全体の時間")]
	public float JUMP_TIME = 0.75f;

	[Header("ジャンプ中の空気抵抗加算値")]
	public float JUMP_DRAG = 4.0f;

	[Header("溜め最大数")]
	public int CHARGE_MAX = 5;

	private const float CHARGE_TIME = 1.0f;

	public int Charge { get; private set; }
	private Rigidbody rb;
    private CapsuleCollider cc;
	private Renderer re;
	private float Charge_Time;
	private float Jump_Time;

	// Start is called before the first frame update
	void Start()
    {
		rb = GetComponent<Rigidbody>();
        cc = GetComponent<CapsuleCollider>();
		re = GetComponent<Renderer>();

		re.material.color = Color.blue;

		Charge = 0;
		Charge_Time = 0.0f;
		Jump_Time = 0.0f;
	}

    // Update is called once per frame
    void Update()
    {
		float DeltaTime = Time.deltaTime;

		// When the charge timer runs out, the colour and gravity changed at charge start are
		// restored.
		if (Charge_Time > 0.0f)
		{
			Charge_Time -= DeltaTime;
			if (Charge_Time < 0.0f)
			{
                Charge_Time = 0.0f;
				re.material.color = Color.blue;
				rb.useGravity = true;
			}
		}

		if (Jump_Time > 0.0f)
		{
			Jump_Time -= DeltaTime;
			if (Jump_Time < 0.0f)
			{
				Jump_Time = 0.0f;
				// Removes the drag added at the first jump; overlapping jumps add it only once.
				rb.drag -= JUMP_DRAG;
				Debug.Log(rb.drag);
			}
		}

		// IsMovement is true while charging; it blocks jumping and walking, including on the frame
		// the charge starts.
		bool IsMovement = Charge_Time > 0.0f;
		bool IsJump = Jump_Time > 0.0f;

		if (!IsMovement && !IsJump)
		{
			if (Input.GetKeyDown(KeyCode.J) && Charge < CHARGE_MAX) //J
			{
				Charge++; // プレイヤにわたすをつパワーの溜め数を＋１
				Twist.Start(transform.position.x, cc.radius);
				rb.velocity = new Vector3(0, 0, 0); // 一度速度を０にする
				rb.useGravity = false;
				re.material.color = Color.red; // プレイヤが赤くなる
                Charge_Time += CHARGE_TIME; // Chargeの時間を＋１
				IsMovement = true;
			}
		}

		if (!IsMovement && Input.GetKeyDown(KeyCode.Space) && Charge >= 1)
		{
			Charge--; // プレイヤにわたすパワーの溜め数を－１
			Vector3 dir = new Vector3(0, 0, 0);

			if (Input.GetKey(KeyCode.W))
			{
				dir.y++;
			}

			if (Input.GetKey(KeyCode.S))
			{
				dir.y--;
			}

			if (Input.GetKey(KeyCode.D))
			{
				dir.x++;
			}

			if (Input.GetKey(KeyCode.A))
			{
				dir.x--;
			}

			// With no key, or opposite keys cancelling, the burst goes straight up.
			if (dir.y == 0 && dir.x == 0)
			{
				dir.y = 1.0f;
			}

			// W with D gives about (0.71, 0.71), the same speed as one direction.
			dir.Normalize();

			// JUMP_SPEED is set for one frame at 60 fps: 3200 gives about 53 at any frame rate.
			rb.velocity = dir * (JUMP_SPEED / 60.0f);
			
			// A jump during a jump refreshes Jump_Time without stacking drag.
			if (!IsJump)
			{
				rb.drag += JUMP_DRAG;
			}
			Jump_Time = JUMP_TIME;
			IsJump = true;
		}

		if(!IsMovement && Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.D))//左入力　A:左 D:右 キーの入力
		{
            //プレイヤが左方向に進んだときx値が小さい方向に動く
			if (rb.velocity.x > -MOVE_SPEED_MAX)
			{
				float Add = -MOVE_SPEED_ADD * DeltaTime;
				// The step is clamped to land exactly on the cap: at -3.95 with a step of about
				// -0.13 at 60 fps, Add becomes -0.05.
				if (rb.velocity.x + Add < -MOVE_SPEED_MAX)
				{
					Add = -MOVE_SPEED_MAX - rb.velocity.x;
				}
				// VelocityChange applies Add straight to velocity, ignoring mass.
				rb.AddForce(Add, 0, 0, ForceMode.VelocityChange);
			}
		}
		else if (!IsMovement && Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.A) && rb.velocity.x < MOVE_SPEED_MAX)//右入力　D:右 
		{
            //プレイヤが右方向に進んだときｘ値が大きい方向に動く
			float Add = MOVE_SPEED_ADD * DeltaTime;
			if (rb.velocity.x + Add > MOVE_SPEED_MAX)
			{
				Add = MOVE_SPEED_MAX - rb.velocity.x;
			}
			rb.AddForce(Add, 0, 0, ForceMode.VelocityChange);
		}
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Death_01"))
        {
			SceneManager.LoadScene("Result");
        }
    }
}
