/*
 * Draws the trampoline as a procedural strip mesh that sags in a parabola, and animates it after
 * each landing. StartBouncing restarts a one-second timer, plays the bounce sound at a slightly
 * random pitch, and can shake the camera. While the timer runs, Update swings curHeight on a sine
 * wave that settles toward the rest height, and rebuilds the vertices through UpdateMesh. After
 * that it sets the rest height once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trumpoline : MonoBehaviour
{
    AttachedCamera cam;

    MeshFilter att_filter;
    /// <summary>
    /// Number of quads across the strip. UpdateMesh sizes its arrays once from it: 10 gives 22
    /// vertices and 60 indices.
    /// </summary>
    public int quad_detail = 10;
    public float width = 0.61f;
    public float height = -0.25f;
    public float curHeight;
    float minStretchHeight = -0.25f;
    float maxStretchHeight = 0.2f;

    Mesh mesh;
    List<Vector3> positions;
    int[] indices;

    float timeBouncing = 1f;
    float curTimeBouncing;

    AudioSource bounceEffect;

    float maxFrequency = 20f;

    /// <summary>
    /// Fetches the AudioSource and camera on first use, so it can be called before Update has ever
    /// run.
    /// </summary>
    public void StartBouncing(bool shakeCamera = false) {
        curTimeBouncing = timeBouncing;

        if (bounceEffect == null) {
            bounceEffect = GetComponent<AudioSource>();
        }

        if (cam == null) {
            cam = FindObjectOfType<AttachedCamera>();
        }

        if (bounceEffect.isActiveAndEnabled) {
            bounceEffect.pitch = 0.8f + Random.Range(0f, 0.1f);
            bounceEffect.Play();
        }

        if (shakeCamera) {
            cam.StartShake();
        }
    }


    /// <summary>
    /// Creates the mesh on the first call. Each call rewrites every vertex, and triangles are
    /// rebuilt only when needed.
    /// </summary>
    void UpdateMesh() {
        if (att_filter == null) {
            att_filter = GetComponent<MeshFilter>();
        }

        if (mesh == null) {
            mesh = new Mesh();
            mesh.name = "Trumpoline";
            att_filter.mesh = mesh;
            positions = new List<Vector3>(new Vector3[(quad_detail + 1) * 2]);
            indices = new int[quad_detail * 6];
        } else {
            mesh = att_filter.mesh;
        }

        bool generateTriangles = false;
        // Triangles are built on the first update and rebuilt whenever curHeight changes sign. Their
        // winding is chosen by that sign, so the faces stay visible to a 2D camera; the first index
        // is 0 only when they were built for a negative height.
        if (mesh.GetIndices(0).Length == 0 || (indices[0] == 0) != (curHeight < 0)) {
            generateTriangles = true;
        }

        for (int i = 0; i < quad_detail + 1; i++) {
            // t runs from −1 to 1 across the strip, and the sag is curHeight * (1 − t²). The
            // centre (i 5 of 10, t 0) gets the full curHeight, and the ends at x ±0.61 get 0.
            float t = (float)i / quad_detail * 2f - 1f;
            float h = Mathf.Lerp(0.0f, curHeight, 1 - t * t);
            t = t * width;
            positions[i * 2] = new Vector3(t, 0f, 0f);
            positions[i * 2 + 1] = new Vector3(t, h, 0f);

            if (generateTriangles) {
                // Each quad joins the bottom and top vertices of columns i−1 and i as two
                // triangles.
                if (i > 0) {
                    if (curHeight < 0) {
                        indices[(i - 1) * 6] = (i - 1) * 2;
                        indices[(i - 1) * 6 + 2] = (i - 1) * 2 + 1;
                        indices[(i - 1) * 6 + 1] = i * 2 + 1;

                        indices[(i - 1) * 6 + 3] = (i - 1) * 2;
                        indices[(i - 1) * 6 + 4] = i * 2;
                        indices[(i - 1) * 6 + 5] = i * 2 + 1;
                    } else {
                        indices[(i - 1) * 6 + 1] = (i - 1) * 2;
                        indices[(i - 1) * 6 + 2] = (i - 1) * 2 + 1;
                        indices[(i - 1) * 6] = i * 2 + 1;

                        indices[(i - 1) * 6 + 5] = (i - 1) * 2;
                        indices[(i - 1) * 6 + 4] = i * 2;
                        indices[(i - 1) * 6 + 3] = i * 2 + 1;
                    }
                }
            }
        }

        mesh.SetVertices(positions);
        if (generateTriangles) {
            mesh.SetTriangles(indices, 0);
        }

    }

    void Update()
    {
        if (curTimeBouncing > 0f) {
            // t goes from 0 to 1 over the bounce. At a frequency of 20 rad that is about three
            // swings. The 1.75π phase starts the sine at −0.707, so the first sag is −0.25 + 0.45
            // * −0.707 ≈ −0.57, deeper than minStretchHeight. Lerping toward height by t damps the
            // swing to rest.
            float t = 1f - (curTimeBouncing / timeBouncing);
            curHeight = Mathf.LerpUnclamped(minStretchHeight, maxStretchHeight, Mathf.Sin(t * maxFrequency + Mathf.PI * 1.75f));
            curHeight = Mathf.Lerp(curHeight, height, t);
            UpdateMesh();
            curTimeBouncing -= Time.deltaTime;
        } else {
            // After the animation, the mesh is rebuilt only once to set the rest height.
            if (curHeight != height) {
                curHeight = height;
                UpdateMesh();
            }
        }
    }
}
