using UnityEngine;

[RequireComponent (typeof (LineRenderer))]
public class TrailLineRenderer : MonoBehaviour {
    
    LineRenderer line;
    Transform tr;
    Vector3[] positions;
    Vector3[] directions;
    /// <summary>
    /// The line starts with two vertices and grows by one per update tick until it reaches
    /// numberOfPoints.
    /// </summary>
    int currentNumberOfPoints = 2;
    int numberOfPoints = 10;
    /// <summary>
    /// Seconds between shifting the trail points back by one slot.
    /// </summary>
    float updateSpeed = .25F;
    int i;
    float timeSinceUpdate;
    bool allPointsAdded;
    Vector3 tempVec;

    protected Vector3 getTrailDirection() {
        return -transform.forward;
    }

    // Use this for initialization
    void Start () {
        tr = transform;
        line = GetComponent<LineRenderer> ();
        positions = new Vector3[numberOfPoints];
        directions = new Vector3[numberOfPoints];
        line.SetVertexCount ( currentNumberOfPoints );
        for ( i = 0; i < currentNumberOfPoints; i++ ) {
            tempVec = getTrailDirection();
            directions[i] = tempVec;
            positions[i] = tr.position;
            line.SetPosition ( i, positions[i] );
        }
    }
    
    /// <summary>
    /// Uses Time.deltaTime inside FixedUpdate, which Unity reports as the fixed step, so points
    /// drift at a frame-rate independent rate.
    /// </summary>
    void FixedUpdate () {
        timeSinceUpdate += Time.deltaTime;
        if ( timeSinceUpdate > updateSpeed ) {
            // Subtracting rather than zeroing keeps leftover time, so the 0.25 s cadence does not
            // slowly lag.
            timeSinceUpdate -= updateSpeed;
            if ( !allPointsAdded ) {
                currentNumberOfPoints++;
                line.SetVertexCount ( currentNumberOfPoints );
                tempVec = getTrailDirection();
                directions[0] = tempVec;
                positions[0] = tr.position;
                line.SetPosition ( 0, positions[0] );
                if ( currentNumberOfPoints == numberOfPoints ) {
                    allPointsAdded = true;
                }
            }
            // Old positions
            for ( i = currentNumberOfPoints-1; i > 0; i-- ) {
                tempVec = positions[i-1];
                positions[i] = tempVec;
                tempVec = directions[i-1];
                directions[i] = tempVec;
            }
            // Get the new position..
            tempVec = getTrailDirection();
            directions[0] = tempVec;
        }
        // Direction while waiting to add new points to line
        for ( i = 1; i < currentNumberOfPoints; i++ ) {
            tempVec = positions[i];
            tempVec += directions[i] * Time.deltaTime;
            positions[i] = tempVec;
            line.SetPosition ( i, positions[i] );
            
        }
        
        // Set ship position..
        positions[0] = tr.position;
        // Index 0 always tracks the ship so the trail stays attached between ticks.
        line.SetPosition ( 0, tr.position );
    }
}
