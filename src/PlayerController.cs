/*
 * Steers the player: while the left mouse button is held and not over UI, each frame spawns a
 * click effect at the world point under the cursor and stores the angle from the player to that
 * point. Every frame the body then eases toward that angle. A lazily found static instance lets
 * other scripts reach the player, and TowerController reports the chosen tower through
 * SetRotationTowardsTower.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private static PlayerController _instance;

    [SerializeField]
    private float _rotationSpeed = 1f;

    [SerializeField]
    public Transform _body, _head, _primaryTower;

    [SerializeField]
    Tower[] _towers;

    float _destAngle, _destHead;

    public GameObject clickeffect;

    int rotateToTower;

    /// <summary>
    /// Searches the scene on first access and caches the result; returns null if no
    /// PlayerController exists.
    /// </summary>
    public static PlayerController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerController>();
            }

            return _instance;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        SetRotationTowardsTower(0);
    }

    // Update is called once per frame
    void Update()
    {
        HandlePlayerInput();
        HandleRotation();
    }

    public void SetRotationTowardsTower(int tower)
    {
        Debug.Log("Setting rotation towards " + tower);
        rotateToTower = tower;
    }

    void HandlePlayerInput()
    {
        if(Input.GetMouseButton(0))
        {

            // Presses on UI elements are ignored so tapping a button does not also steer the
            // player.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            Vector3 mousePos = Input.mousePosition;
            mousePos.z = 0;
            var ray = Camera.main.ScreenPointToRay(mousePos);
            // The camera is orthographic, so the ray starts at the world point under the cursor.
            Vector2 point = ray.origin;
            Instantiate(clickeffect, point, new Quaternion());
            Vector3 diff = point;
            diff.z = 0;
            diff -= this.transform.position;

            // Atan2 measures from the +x axis, so a point straight above the player gives 90
            // degrees.
            _destAngle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        }
    }

    void HandleRotation()
    {

        // The 90 degree offset turns the sprite's up axis toward the target, e.g. a target at 90
        // degrees gives a z rotation of 0.
        Quaternion body_rotation = Quaternion.AngleAxis(_destAngle - 90, Vector3.forward);
        // Each frame closes a share of the remaining turn, so rotation eases out; with
        // _rotationSpeed 1 at 60 fps that share is about a sixth.
        _body.transform.rotation = Quaternion.Lerp(_body.transform.rotation, body_rotation,  Time.deltaTime * _rotationSpeed * 10);
    }

    public float GetAngleToDest()
    {
        Quaternion head_rotation = Quaternion.AngleAxis(_destHead - 90, Vector3.forward);
        // Angle in degrees between the head's current rotation and the one _destHead points to,
        // using the same 90 degree offset.
        return Mathf.Abs(Quaternion.Angle(_head.transform.rotation, head_rotation));
    }
}
