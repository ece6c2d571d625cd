/*
 * Moves the camera each physics step toward the object named Player, adds a short random shake
 * when asked, and clamps the result to bounds worked out once in Start. In fly mode the bounds
 * come from the four Limit Map colliders. Otherwise they come from the sky sprite's width and
 * endmap. While MoveCamera is set, the camera stays fixed at MovePos.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour {
    private Transform player;
    private SpriteRenderer spriteBounds;
    private float leftBound;

    public float SmoothTimeX;
    public float SmoothTimeY;
    private Vector2 velocity;
    public Transform endmap;
    public float horzExtent;
    public bool LeftCamera;
    public int currentCoins;

    public bool MoveCamera;
    public Vector2 MovePos = Vector2.zero;

    private float Right;
    private float Left;
    private float Top;
    private float Bottom;
    public bool IsFly;
    private float FixPositonY;

    private Vector3 CameraPosition;
    private float TimeDestroy = 0.3f;
    private float Shake = 0.05f;
    public bool IsShake;
    private bool ShakeRuning;

    void Start() {
        player = GameObject.Find("Player").transform;
        float vertExtent = Camera.main.orthographicSize;
        // This is half the visible width. For example, an orthographic size of 5 on a 1920x1080
        // screen gives about 8.89.
        horzExtent = vertExtent * Screen.width / Screen.height;

        if (IsFly) {
            GameObject limit = GameObject.Find("Limit Map");
            Transform vRigth = limit.transform.FindChild("Limit Right");
            Transform vLeft = limit.transform.FindChild("Limit Left");
            Transform vTop = limit.transform.FindChild("Limit Top");
            Transform vBottom = limit.transform.FindChild("Limit Bottom");

            // In the clamp below, Right is used as the lower x limit and Left as the upper one.
            // Each limit is pushed out by half a screen plus half the collider's size.
            Right = vRigth.transform.position.x + horzExtent + vRigth.GetComponent<BoxCollider2D>().size.x / 2;
            Left = vLeft.transform.position.x - horzExtent - vLeft.GetComponent<BoxCollider2D>().size.x / 2;
            Top = vTop.transform.position.y - vertExtent - vTop.GetComponent<BoxCollider2D>().size.y / 2;
            Bottom = vBottom.transform.position.y + vertExtent + vBottom.GetComponent<BoxCollider2D>().size.y / 2;
            FixPositonY = 2;
        }else{
            spriteBounds = GameObject.Find("sky").GetComponentInChildren<SpriteRenderer>();
            // For example, with horzExtent 8.9 and a sky 40 wide, leftBound is -11.1 and Right is
            // -18.1.
            leftBound = horzExtent - spriteBounds.sprite.bounds.size.x / 2;
            Right = leftBound - 7;
            Left = endmap.position.x - horzExtent;
            Bottom = 0f;
            Top = 1.9f;
        }
        currentCoins = Library.GetCoins();
    }

    void FixedUpdate() {
        if (!MoveCamera) {
            if (player != null) {
                float FixDirection = 0;
                if (LeftCamera) {
                    // The follow target moves right by half a screen minus the player's width, so
                    // the player appears toward the left edge.
                    FixDirection = horzExtent - player.GetComponent<SpriteRenderer>().bounds.size.x;
                }
                // SmoothDamp keeps each axis's speed in velocity between steps, which is why that
                // field persists.
                float nextX = Mathf.SmoothDamp(transform.position.x, player.position.x + FixDirection, ref velocity.x, SmoothTimeX);
                float nextY = Mathf.SmoothDamp(transform.position.y, player.position.y + FixPositonY, ref velocity.y, SmoothTimeY);
                transform.position = new Vector3(nextX, nextY, -10);
            }
            // Stored after following and before shaking, so the shake adds an offset around the
            // followed position.
            CameraPosition = transform.localPosition;

            if (IsShake) {
                if (!ShakeRuning) {
                    ShakeRuning = true;
                    // Only one StopShake is scheduled per shake. Calling ShakeCamera again while a
                    // shake runs changes its strength but does not extend the timer.
                    Invoke("StopShake", TimeDestroy);
                }

                Vector3 ShakePos = Random.insideUnitSphere * Shake;
                transform.localPosition = CameraPosition + ShakePos;
            }

            Vector3 pos = transform.position;
            // Clamping z to -10 on both ends pins it to -10.
            transform.position = new Vector3(Mathf.Clamp(pos.x, Right, Left),
                                             Mathf.Clamp(pos.y, Bottom, Top),
                                             Mathf.Clamp(pos.z, -10, -10));
        } else {
            // This bypasses both the clamps and the shake.
            transform.position = new Vector3(MovePos.x, MovePos.y, -10);
        }
    }

    private void StopShake() {
        IsShake = ShakeRuning = false;
    }

    /// <summary>
    /// The new values take effect on the next FixedUpdate.
    /// </summary>
    public void ShakeCamera(float Shake, float timeDestroy) {
        this.TimeDestroy = timeDestroy;
        this.Shake = Shake;
        IsShake = true;
    }
}
