/*
 * Keeps a sprite on the edge of the screen, pointing toward a given screen point. Activate takes
 * the point, shows the sprite at half alpha, and stores the point relative to the screen centre.
 * While active, each Update casts a ray from the centre toward that point. It places the sprite
 * where the ray meets a rectangle inset from the screen edges, then turns the sprite to face the
 * point. Deactivate hides the sprite and stops this. The edge bounds are set in Awake and the
 * centre offset in Start, so positioning relies on both having run.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class OffScreenIndicator : MonoBehaviour {
    private Vector3		screenAdjustment;
    private float		slope;
    private Vector3		rawPosition;
    private Vector3		screenPosition;
    private float		minX;
    private float		maxX;
    private float		minY;
    private float		maxY;
    private float		posX;
    private float		posy;
    private float		padding;
    private bool 		activated;
    private UISprite	sprite;


    //
    // Monobehaviour logic
    //
    void Awake() {
        padding			= 30.0f;
        // Bounds are centre-relative and use integer halves of the screen size; at 1024x768 they
        // come out as x in -482..482 and y in -354..354.
        minX			= -Screen.width / 2 + padding;
        maxX			=  Screen.width / 2 - padding;
        minY			= -Screen.height/ 2 + padding;
        maxY			=  Screen.height/ 2 - padding;
        activated		= false;
        sprite			= GetComponent< UISprite >();
    }

    void Start() {
        // offset
        screenAdjustment = new Vector3( Screen.width/2, Screen.height/2, 0.0f );
        screenPosition = Vector3.zero;
    }

    void Update () {
        if ( activated ) {
            // Slope of the centre-to-target ray; the edge point is first taken on the top or
            // bottom edge, then pulled onto a side edge if that lands past the side bounds.
            slope		= screenPosition.y / screenPosition.x;

            // if y is negative use min, otherwise use max
            if ( screenPosition.y < 0 ) {
                posy = minY;
                posX = minY / slope;
            } else {
                posy = maxY;
                posX = maxY / slope;
            }

            // Example at 1024x768 with target (400, 100): slope 0.25, the top edge gives posX 354
            // / 0.25 = 1416, which is past maxX, so the point becomes (482, 120.5) on the right
            // edge.
            if ( posX < minX ) {
                posy = slope * minX;
                posX = minX;
            }
            else if ( posX > maxX ) {
                posy = slope * maxX;
                posX = maxX;
            }

            // The result is relative to the screen centre, so it is written as a local position.
            transform.localPosition = new Vector3( posX, posy, 0f );
            SetRotation();
        }
    }

    //
    // public methods
    //
    public void Activate( Vector3 newRawPosition ) {
        activated				= true;
        this.GetComponent< UISprite >().alpha				= 0.5f;
        SetRawPosition( newRawPosition );
    }

    public void Deactivate() {
        activated				= false;
        this.GetComponent< UISprite >().alpha					= 0f;
    }

    //
    // Private methods
    //
    private void SetRawPosition( Vector3 newRawPosition ) {
        rawPosition			= newRawPosition;

        // positions behind the camera come back mirrored through the screen centre; flip them back
        if ( rawPosition.z < 0 ) {
            // Example at 1024x768: a raw point (100, 200, -5) becomes (924, 568, 5).
            rawPosition		= new Vector3( Screen.width, Screen.height, 0f ) - rawPosition;
        }
        // Shifts the point so the screen centre is the origin, which the slope test in Update
        // needs.
        screenPosition		= rawPosition - screenAdjustment;
    }


    // determine rotation
    private void SetRotation() {
        // The angle is taken from the unclamped raw point, not the clamped edge position; a target
        // right of centre gives 0 degrees and one straight above gives 90.
        float yVal				= rawPosition.y - Screen.height / 2;
        float xVal				= rawPosition.x - Screen.width / 2;
        float zVal				= Mathf.Atan2( yVal, xVal );
        zVal					*= Mathf.Rad2Deg;

        Vector3 eulers			= new Vector3( 0f, 0f, zVal );
        this.transform.eulerAngles		= eulers;
    }
}
