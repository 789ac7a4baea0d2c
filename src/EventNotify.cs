/*
 * Builds a marker at the edge of a screen ring that points toward a world position as seen from a
 * benchmark transform. endlife records when it expires, l seconds (2 by default) after creation.
 */
using UnityEngine;

public class EventNotify {
    public Vector3 location;
    public float endlife;

    protected ScreenTexture targetEdgeMarker;

    public EventNotify(Transform benchmark, float ringRadius, float proportion, Texture t, Color c, Vector3 p, float l = 2.0f) {
        location = p;
        endlife = Time.time + l;

        targetEdgeMarker = ScreenTexture.create(t, new Vector2(t.width, t.height) * proportion);
        targetEdgeMarker.color = c;

        // The offset loses its component along the benchmark's forward axis, and its right and up
        // parts give a 2D direction. The marker sits ringRadius minus 19 along that direction. A
        // target dead ahead normalizes to zero and lands at the centre.
        Vector3 targetDir = location - benchmark.position;
        float right = Vector3.Dot(targetDir, benchmark.forward);
        Vector3 targetProjFFP = targetDir - (benchmark.forward * right);
        targetProjFFP.Normalize();
        float x = Vector3.Dot(targetProjFFP, benchmark.right);
        float y = Vector3.Dot(targetProjFFP, benchmark.up);
        Vector2 p2 = new Vector2(x, y);
        targetEdgeMarker.updatePositionCenterRelative(p2 * (ringRadius - 19));

        // Constant rotation
        targetEdgeMarker.faceDirection(p2 * -100);
    }

    public void drawGUI() {
        targetEdgeMarker.draw();
    }
}
