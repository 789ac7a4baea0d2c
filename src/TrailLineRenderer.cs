/*
 * Draws a trail behind the object with a LineRenderer. Point 0 always follows the object. Every
 * 0.25 s the older points shift back one slot, and the trail grows from 2 points to 10, one per
 * shift. Between shifts, each older point drifts along the backward direction it had as point 0,
 * so the trail streams out behind.
 */
using UnityEngine;

[RequireComponent (typeof (LineRenderer))]
public class TrailLineRenderer : MonoBehaviour {
    
    LineRenderer line;
    Transform tr;
    Vector3[] positions;
    Vector3[] directions;
    int currentNumberOfPoints = 2;
    int numberOfPoints = 10;
    float updateSpeed = .25F;
    int i;
    float timeSinceUpdate;
    bool allPointsAdded;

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
            directions[i] = getTrailDirection();
            positions[i] = tr.position;
            line.SetPosition ( i, positions[i] );
        }
    }
    
    void FixedUpdate () {
        timeSinceUpdate += Time.deltaTime;
        if ( timeSinceUpdate > updateSpeed ) {
            // Subtracting instead of zeroing keeps leftover time, so shifts average one per 0.25
            // s.
            timeSinceUpdate -= updateSpeed;
            if ( !allPointsAdded ) {
                // While growing, the count rises before the shift, so the new last slot receives
                // the previous last point. For example, going from 2 to 3 points, slot 2 takes
                // slot 1.
                currentNumberOfPoints++;
                line.SetVertexCount ( currentNumberOfPoints );
                directions[0] = getTrailDirection();
                positions[0] = tr.position;
                line.SetPosition ( 0, positions[0] );
                if ( currentNumberOfPoints == numberOfPoints ) {
                    allPointsAdded = true;
                }
            }
            // Old positions
            for ( i = currentNumberOfPoints-1; i > 0; i-- ) {
                positions[i] = positions[i-1];
                directions[i] = directions[i-1];
            }
            // Get the new position..
            directions[0] = getTrailDirection();
        }
        // Direction while waiting to add new points to line
        for ( i = 1; i < currentNumberOfPoints; i++ ) {
            positions[i] += directions[i] * Time.deltaTime;
            line.SetPosition ( i, positions[i] );
            
        }
        
        // Set ship position..
        positions[0] = tr.position;
        line.SetPosition ( 0, tr.position );
    }
}
