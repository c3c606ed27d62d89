/*
 * Pushes the player away when the glove's separate hit collider touches them, with a direction and
 * strength taken from how the glove moved over the last frame. Update keeps the glove's current
 * and previous positions and the frame time. The glove's own trigger caches the player's
 * Rigidbody2D on first entry, and the hit collider's OnCollision event calls AddForceToPlayer.
 * didHit allows one push per visit and is cleared when the player leaves the glove's trigger. The
 * player's velocity is zeroed before the impulse, so the push replaces their motion rather than
 * adding to it.
 */
using Game;
using UnityEngine;

public class BoxingGlove : MonoBehaviour
{
    private readonly Vector2 VECTOR_ZERO = Vector2.zero;
    private const float POWER = 0.02f;

    [SerializeField]
    private BoxingGloveHitCollider hitCollider;

    private Rigidbody2D playerRigidbody;
    private Vector2 lastPosition = Vector2.zero;
    private Vector2 currentPosition = Vector2.zero;

    private float deltaTime;

    private bool isInTrigger;
    private bool didHit;

    private void Awake()
    {
        // The hit collider raises the event, but the push itself needs the Rigidbody2D cached by
        // this object's own trigger, so a hit before that entry does nothing.
        hitCollider.OnCollision += AddForceToPlayer;
    }

    private void Update()
    {
        UpdatePositions();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player" && playerRigidbody == null)
        {
            playerRigidbody = other.GetComponent<Rigidbody2D>();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            didHit = false;
        }
    }

    private void UpdatePositions()
    {
        // Shifting before reading keeps exactly one frame's movement between lastPosition and
        // currentPosition for the speed estimate.
        lastPosition = currentPosition;
        currentPosition = transform.position;
        deltaTime = Time.deltaTime;
    }

    private void AddForceToPlayer()
    {
        if (didHit)
        {
            return;
        }
        if (playerRigidbody == null)
        {
            return;
        }


        didHit = true;
        var forceVector = GetCollisionForce(playerRigidbody.transform.position);
        if (forceVector == VECTOR_ZERO)
        {
            // A zero result is not counted as a hit, so a later touch during the same stay can
            // still push.
            didHit = false;
            return;
        }

        playerRigidbody.velocity = VECTOR_ZERO;

        Debug.Log(forceVector);
        playerRigidbody.AddForce(forceVector, ForceMode2D.Impulse);
    }

    /// <summary>플레이어에게 가할 순간 속도의 값</summary>
    private Vector2 GetCollisionForce(Vector2 playerPos)
    {
        Vector2 hitDv = (currentPosition - lastPosition).normalized;
        Vector2 otherDv = (playerPos - currentPosition).normalized;

        // Angles come from Vector2ToDegree: 0 is up (+y) and positive turns toward -x, within -180
        // to 180.
        float hitDirection = Vector2ToDegree(hitDv);
        float otherDirection = Vector2ToDegree(otherDv);
        float difference = GetDifference(hitDirection, otherDirection);
        // The push points three quarters of the way from the glove's motion toward the
        // glove-to-player direction, e.g. hit 0 and player 40 give difference 40 and direction 30.
        float direction = hitDirection + difference * 3 / 4;

        float distance = Vector2.Distance(currentPosition, lastPosition);
        // Speed is distance over deltaTime; e.g. difference 40 gives factor |(40-90)/120| ≈ 0.417,
        // and 0.1 units in 0.02 s gives 5, so energy ≈ 0.02 * 0.417 * 5 ≈ 0.042.
        float energy = POWER * Mathf.Min(0.8f, Mathf.Abs((Mathf.Abs(difference) - 90) / 120)) * (distance / deltaTime);

        Debug.Log($"{energy} = {POWER} * {Mathf.Min(0.8f, Mathf.Abs((Mathf.Abs(difference) - 90) / 120))} * {distance} / {deltaTime}");

        // Differences are wrapped to ±180, so only values from -180 to 90 produce a push.
        if (difference > 90 || difference < -180)
        {
            return VECTOR_ZERO;
        }
        Vector2 hitForceVector = DegreeToVector2(direction).normalized;

        Debug.Log(hitForceVector);

        Vector2 returnVector = hitForceVector * energy;

        return returnVector;
    }

    private float GetDifference(float hitDirection, float playerDirection)
    {
        // Wraps into (-180, 180], e.g. player 170 and hit -170 give 340, then -20.
        var returnValue = playerDirection - hitDirection;
        if (returnValue > 180) returnValue -= 360;
        else if (returnValue <= -180) returnValue += 360;

        return returnValue;
    }

    //벡터를 degree로 바꾸어 반환합니다.
    private float Vector2ToDegree(Vector2 vector)
    {
        // Converts radians to degrees with Atan2(-x, y), so (0,1) gives 0 and (-1,0) gives 90.
        return 360 / (2 * Mathf.PI) * Mathf.Atan2(-vector.x, vector.y);
    }

    public Vector2 RadianToVector2(float radian)
    {
        // Inverse of Vector2ToDegree: 0 gives (0,1) and π/2 gives (-1,0).
        return new Vector2(-Mathf.Sin(radian), Mathf.Cos(radian));
    }

    //degree를 입력받아 Vector2로 반환합니다.
    private Vector2 DegreeToVector2(float degree)
    {
        return RadianToVector2(degree * Mathf.Deg2Rad);
    }
}
