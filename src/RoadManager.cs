/*
 * Builds a road for the current level from a prefab and a list of evenly spaced path points, and
 * can send a particle back along that path. Start, LevelUp and PlayPickedRoad choose roadIndex.
 * SpawnRoad then places roads[roadIndex] shifted along z and calls SetRoad, which clears tracks
 * and runs the Road method picked by a switch on indices 0–13, using the same z shift. Each Road
 * method starts below ground with FirstUp and chains straight, curve and DrawCurve helpers; each
 * helper appends points Step apart to the shared tracks list and returns where the path ended.
 * roadIndex is shared state: it steers SetRoad, stops GetNextRoadIndex from repeating a layout and
 * indexes bulletPositions, while FirstTracking walks tracks from last to first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RoadManager : MonoBehaviour
{
    /// <summary>
    /// Copy of tracks.Count taken at the end of SetRoad; only SetRoad assigns it, so it reflects
    /// the path as it stood right after the last rebuild.
    /// </summary>
    public int trackCount;
    /// <summary>
    /// trackParticlePref is the tip that FirstTracking moves along the path, trackHolePref is
    /// dropped at the path start when that run ends, and test is the marker prefab placed by Test.
    /// </summary>
    public GameObject trackParticlePref, test, trackHolePref;
    /// <summary>
    /// Its currentLevelNumber sets both the index range in GetRandomRoadIndex and the z offset of
    /// each spawned road, so it must be assigned before Start runs.
    /// </summary>
    public LevelProgress levelProgress;
    public ContinuesLevelProgress continuesLevelProgress;

    /// <summary>
    /// Distance between consecutive path points; a Line call with n steps moves n × 0.004 units,
    /// for example 1020 steps cover 4.08 units.
    /// </summary>
    private const float Step = 0.004f;
    /// <summary>
    /// Used both as the turn offset and, through DrawCurve, as the sample count: (int)(0.46 × 430)
    /// = 197 Bezier samples.
    /// </summary>
    private const float CurveSizeSmall = 0.46f;
    /// <summary>
    /// A medium turn is 1.34 units wide and gets (int)(1.34 × 430) = 576 samples in DrawCurve.
    /// </summary>
    private const float CurveSizeMedium = 1.34f;

    private const int Left = 0;
    private const int Right = 1;
    private const int Down = 2;
    private const int Up = 3;
    private const int Forward = 4;
    private const int Backward = 5;

    /// <summary>
    /// Road prefabs indexed by roadIndex; an index must mean the same layout here, in SetRoad's
    /// switch and in bulletPositions.
    /// </summary>
    public List<GameObject> roads = new List<GameObject>();
    /// <summary>
    /// World-space path points in travel order: index 0 is the first FirstUp point below ground,
    /// and the last entry is where the layout ends.
    /// </summary>
    public List<Vector3> tracks = new List<Vector3>();
    /// <summary>
    /// One position per road index, filled in Start; GetBulletPosition uses the entry's x and y as
    /// they are and adds its z to the main camera's z.
    /// </summary>
    public List<Vector3> bulletPositions = new List<Vector3>();

    /// <summary>
    /// -1 means no layout chosen yet; GetNextRoadIndex compares against it, and
    /// GetSelectedRoadIndex treats -1 as a request to draw one.
    /// </summary>
    public int roadIndex = -1;

    /// <summary>
    /// Runs once: the lookup table must exist before anything calls GetBulletPosition, then the
    /// first road is picked and spawned for the current level.
    /// </summary>
    void Start()
    {
        // The nth Add is the entry for road index n, so these 14 entries cover indices 0–13 and
        // must stay in switch order.
        bulletPositions.Add(new Vector3(10f,0,-3.5f));
        bulletPositions.Add(new Vector3(10f, 0, -3.5f));
        bulletPositions.Add(new Vector3(10f, 0, -1.4f));
        bulletPositions.Add(new Vector3(11.8f, 0, -3.5f));
        bulletPositions.Add(new Vector3(10f, 0, -3.5f));
        bulletPositions.Add(new Vector3(10f, 0, -1.67f));
        bulletPositions.Add(new Vector3(10f, 0, -3.5f));
        bulletPositions.Add(new Vector3(10f, 0, -1.59f));
        bulletPositions.Add(new Vector3(10f, 0, -3.5f));
        bulletPositions.Add(new Vector3(10f, 0, -3.5f));
        bulletPositions.Add(new Vector3(10f, 0, -3.5f));
        bulletPositions.Add(new Vector3(10f, 0, 0f));
        bulletPositions.Add(new Vector3(10f, 0, 0f));
        bulletPositions.Add(new Vector3(10f, 0, -3.5f));

        // roadIndex is still -1 here, so the first random draw is accepted; the field must be set
        // before SpawnRoad because SetRoad reads the field, not the argument.
        roadIndex = GetNextRoadIndex();
        // The offset grows with the level: level 1 gives 0, so the road keeps the prefab's z, and
        // level 3 gives 2 × CameraSizeControl.LevelDistance.
        SpawnRoad(roadIndex, (levelProgress.currentLevelNumber - 1) * CameraSizeControl.LevelDistance);
    }

    /// <summary>
    /// Returns the current road's table entry with z measured from the main camera; with roadIndex
    /// still -1 the list indexer throws, and Camera.main is null when no camera is tagged
    /// MainCamera.
    /// </summary>
    public Vector3 GetBulletPosition()
    {
        return new Vector3(bulletPositions[roadIndex].x, bulletPositions[roadIndex].y, bulletPositions[roadIndex].z + Camera.main.transform.position.z);
    }

    /// <summary>
    /// The prefab keeps its own x, y and rotation; only z is shifted by positionZ. The track points
    /// come from SetRoad, shifted by the same positionZ.
    /// </summary>
    void SpawnRoad(int roadIndex, float positionZ)
    {
        GameObject road = Instantiate(roads[roadIndex], new Vector3(roads[roadIndex].transform.position.x, roads[roadIndex].transform.position.y, roads[roadIndex].transform.position.z + positionZ), roads[roadIndex].transform.rotation);
        // Parenting under this object is what lets DestroyRoad find the road later through
        // GetChild(0).
        road.transform.SetParent(transform);
        // SetRoad picks its layout from the roadIndex field; every caller assigns that field to
        // the same index before calling here, so prefab and points match.
        SetRoad(positionZ);
    }

    /// <summary>
    /// Draws until the result differs from the current roadIndex, so two levels in a row never
    /// reuse a layout; for example, with roadIndex 2 a draw of 2 is thrown away. The result is
    /// returned, not stored.
    /// </summary>
    int GetNextRoadIndex()
    {
        int tmpIndex = roadIndex;
        while (roadIndex == tmpIndex)
        {
            tmpIndex = GetRandomRoadIndex();
        }

        return tmpIndex;
    }

    /// <summary>
    /// Returns the current index, or on -1 draws one at random and stores it so later calls agree.
    /// </summary>
    int GetSelectedRoadIndex()
    {
        if (roadIndex == -1)
        {
            return roadIndex = GetRandomRoadIndex();
        }
        return roadIndex;
    }

    /// <summary>
    /// Random.Range with ints excludes its upper bound, so levels up to 4 get 0–3, levels 5–8 get
    /// 4–7, and later levels get 8 to roads.Count − 1; a level of 0 or below also lands in the
    /// first range.
    /// </summary>
    int GetRandomRoadIndex()
    {
        if (levelProgress.currentLevelNumber <= 4)
        {
            return Random.Range(0, 4);
        }
        else if (levelProgress.currentLevelNumber <= 8)
        {
            return Random.Range(4, 8);
        }
        else
        {
            return Random.Range(8, roads.Count);
        }
    }

    /// <summary>
    /// Replaces the current road with the given layout at z offset 0, whatever the level; the index
    /// is used without a range check.
    /// </summary>
    public void PlayPickedRoad(int roadIndex)
    {
        // Destroy takes effect at the end of the frame, so the old road stays child 0 until then
        // and the new road is added after it.
        DestroyRoad();
        this.roadIndex = roadIndex;
        SpawnRoad(roadIndex, 0);

    }

    /// <summary>
    /// Moves to the next level's layout: the new road is spawned further along z and the old one is
    /// removed half a second later, so both exist for that time while tracks already holds only the
    /// new path.
    /// </summary>
    public void LevelUp()
    {
        roadIndex = GetNextRoadIndex();
        SpawnRoad(roadIndex, (levelProgress.currentLevelNumber - 1) * CameraSizeControl.LevelDistance);
        // Invoke finds the method by its name string, so renaming DestroyRoad would stop this call
        // without a compile error.
        Invoke("DestroyRoad", 0.5f);

    }

    /// <summary>
    /// Destroys whichever child is first in sibling order; because each road is parented when
    /// spawned, that is the earliest road still present. With no children, GetChild throws.
    /// </summary>
    void DestroyRoad()
    {
        Destroy(transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// Rebuilds tracks from scratch for the selected layout; additionalZ shifts every point so the
    /// path lines up with the prefab moved by SpawnRoad.
    /// </summary>
    void SetRoad(float additionalZ)
    {
        tracks.Clear();

        // An index with no case adds no points, leaving tracks empty and trackCount 0.
        switch (GetSelectedRoadIndex())
        {
            case 0 :
                Road0(additionalZ);
                break;
            case 1:
                Road1(additionalZ);
                break;
            case 2:
                Road2(additionalZ);
                break;
            case 3:
                Road3(additionalZ);
                break;
            case 4:
                Road4(additionalZ);
                break;
            case 5:
                Road5(additionalZ);
                break;
            case 6:
                Road6(additionalZ);
                break;
            case 7:
                Road7(additionalZ);
                break;
            case 8:
                Road8(additionalZ);
                break;
            case 9:
                Road9(additionalZ);
                break;
            case 10:
                Road10(additionalZ);
                break;
            case 11:
                Road11(additionalZ);
                break;
            case 12:
                Road12(additionalZ);
                break;
            case 13:
                Road13(additionalZ);
                break;
        }

        // Taken after the Road method has finished, including any points Road13 trims.
        trackCount = tracks.Count;
    }

    /// <summary>
    /// Adds a rising run of points from below ground up to y 0; from the usual start y of -0.5 that
    /// is about 125 points. It also makes sure tracks is not empty, which DrawCurve needs because
    /// it reads the last point; a start at y ≥ 0 adds nothing.
    /// </summary>
    Vector3 FirstUp(Vector3 currentPosition)
    {
        while (currentPosition.y < 0)
        {
            currentPosition = new Vector3(currentPosition.x, currentPosition.y + Step, currentPosition.z);
            tracks.Add(currentPosition);
        }
        // Only the returned position is snapped to exactly 0; the last added point keeps its
        // accumulated float y, and later segments start from the snapped value.
        currentPosition = new Vector3(currentPosition.x, 0f, currentPosition.z);

        return currentPosition;
    }

    #region Donguler

    /// <summary>
    /// Zigzag layout: a 510-step run toward −x, then rows of 1020 steps (4.08 units) that alternate
    /// direction. Rows are joined by two 0.46 turns around 25 steps of +z, so each row sits about
    /// 0.46 + 0.1 + 0.46 = 1.02 units further along z.
    /// </summary>
    void Road0(float additionalZ)
    {
        Vector3 zeroPosition = new Vector3(10f, -0.5f, 8.5f + additionalZ);
        zeroPosition = FirstUp(zeroPosition);

        zeroPosition = LineRightToLeft(zeroPosition, 510);
        zeroPosition = CurveRightToUp(CurveSizeSmall, zeroPosition);
        zeroPosition = LineDownToUp(zeroPosition, 25);
        zeroPosition = CurveDownToRight(CurveSizeSmall, zeroPosition);
        zeroPosition = LineLeftToRight(zeroPosition, 1020);
        zeroPosition = CurveLeftToUp(CurveSizeSmall, zeroPosition);
        zeroPosition = LineDownToUp(zeroPosition, 25);
        zeroPosition = CurveDownToLeft(CurveSizeSmall, zeroPosition);
        zeroPosition = LineRightToLeft(zeroPosition, 1020);
        zeroPosition = CurveRightToUp(CurveSizeSmall, zeroPosition);
        zeroPosition = LineDownToUp(zeroPosition, 25);
        zeroPosition = CurveDownToRight(CurveSizeSmall, zeroPosition);
        zeroPosition = LineLeftToRight(zeroPosition, 1020);
        zeroPosition = CurveLeftToUp(CurveSizeSmall, zeroPosition);
        zeroPosition = LineDownToUp(zeroPosition, 25);
        zeroPosition = CurveDownToLeft(CurveSizeSmall, zeroPosition);
        zeroPosition = LineRightToLeft(zeroPosition, 1020);
        zeroPosition = CurveRightToUp(CurveSizeSmall, zeroPosition);
        zeroPosition = LineDownToUp(zeroPosition, 25);
        zeroPosition = CurveDownToRight(CurveSizeSmall, zeroPosition);
        zeroPosition = LineLeftToRight(zeroPosition, 1020);
        zeroPosition = CurveLeftToUp(CurveSizeSmall, zeroPosition);
        zeroPosition = LineDownToUp(zeroPosition, 25);
        zeroPosition = CurveDownToLeft(CurveSizeSmall, zeroPosition);
        zeroPosition = LineRightToLeft(zeroPosition, 1020);
        zeroPosition = CurveRightToUp(CurveSizeSmall, zeroPosition);
        zeroPosition = LineDownToUp(zeroPosition, 25);
        zeroPosition = CurveDownToRight(CurveSizeSmall, zeroPosition);
        zeroPosition = LineLeftToRight(zeroPosition, 1020);
        zeroPosition = CurveLeftToUp(CurveSizeSmall, zeroPosition);
        zeroPosition = LineDownToUp(zeroPosition, 25);
        zeroPosition = CurveDownToLeft(CurveSizeSmall, zeroPosition);
        zeroPosition = LineRightToLeft(zeroPosition, 1020);
        zeroPosition = CurveRightToUp(CurveSizeSmall, zeroPosition);
        // Final straight of 250 steps leaves the zigzag 1.0 unit along +z.
        zeroPosition = LineDownToUp(zeroPosition, 250);
    }

    /// <summary>
    /// Runs along −z for 1417 steps (5.668 units), then turns back. Each CurveUpToRight plus
    /// CurveLeftToUp pair is a U-turn that moves the path 0.92 units in +x and reverses it.
    /// </summary>
    void Road1(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(7.6f, -0.5f, 14.05f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = LineUpToDown(firstPosition, 1417);
        firstPosition = CurveUpToRight(CurveSizeSmall, firstPosition);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 1300);
        // The return U-turn at the other end has a 35-step straight between its turns, so it is
        // 0.92 + 0.14 = 1.06 units wide.
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 35);
        firstPosition = CurveLeftToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 500);
        firstPosition = CurveUpToRight(CurveSizeSmall, firstPosition);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 500);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 35);
        firstPosition = CurveLeftToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 1300);
        firstPosition = CurveUpToRight(CurveSizeSmall, firstPosition);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 1300);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 200);
    }

    /// <summary>
    /// From the 800-step run on, each straight is 226 steps (0.904 units) longer than the last one
    /// in the same axis: x runs go 226, 452, 678, 904 and z runs go 800, 1026, 1252, 1478, so the
    /// path winds outward.
    /// </summary>
    void Road2(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(10.45f, -0.5f, 11.6f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = LineUpToDown(firstPosition, 155);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 263);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 226);
        firstPosition = CurveLeftToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 800);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 452);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 1026);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 678);
        firstPosition = CurveLeftToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 1252);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 904);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 1478);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 1350);
    }

    /// <summary>
    /// Serpentine in z: turn pairs such as UpToLeft + RightToUp reverse direction while stepping
    /// 0.92 units toward −x, with straights of 700 to 1600 steps between reversals.
    /// </summary>
    void Road3(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(12.2f, -0.5f, 14.55f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = LineUpToDown(firstPosition, 812);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 700);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = CurveRightToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 1100);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 1100);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = CurveRightToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 1600);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 1600);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 200);
    }

    /// <summary>
    /// Diagonal layout built straight on DrawCurve. When anglePoint equals beginPoint the Bezier
    /// reduces to (1 − w²)·begin + w²·end, a straight segment; the curveSize argument then only
    /// sets how many samples are taken.
    /// </summary>
    void Road4(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(12.4f, -0.5f, 9.1f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        // Straight diagonal 0.7 units toward −x and −z, sampled (int)(0.7 × 430) = 301 times.
        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x - 0.7f, firstPosition.y, firstPosition.z - 0.7f), 0.7f);
        firstPosition = tracks[tracks.Count - 1];
        // These two turns swing the heading from (−x, −z) through (−x, +z) to (+x, +z), so the
        // next straight runs diagonally back. A curveSize of 4 gives 1720 samples for a 0.8-unit
        // turn, and DrawCurve skips the ones closer than Step.
        DrawCurve(firstPosition, new Vector3(firstPosition.x - 0.4f, firstPosition.y, firstPosition.z - 0.4f), new Vector3(firstPosition.x - 0.8f, firstPosition.y, firstPosition.z), 4f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x - 0.4f, firstPosition.y, firstPosition.z + 0.4f), new Vector3(firstPosition.x, firstPosition.y, firstPosition.z + 0.8f), 4f);
        firstPosition = tracks[tracks.Count - 1];

        // The diagonals grow and shrink in this order: 0.7, 1.4, 3.3, 5.2, 3.3, 1.4, then 1.9
        // units along each axis.
        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x + 1.4f, firstPosition.y, firstPosition.z + 1.4f), 1.4f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x + 0.4f, firstPosition.y, firstPosition.z + 0.4f), new Vector3(firstPosition.x, firstPosition.y, firstPosition.z + 0.8f), 4f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x - 0.4f, firstPosition.y, firstPosition.z + 0.4f), new Vector3(firstPosition.x - 0.8f, firstPosition.y, firstPosition.z), 4f);
        firstPosition = tracks[tracks.Count - 1];

        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x - 3.3f, firstPosition.y, firstPosition.z - 3.3f), 3.3f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x - 0.4f, firstPosition.y, firstPosition.z - 0.4f), new Vector3(firstPosition.x - 0.8f, firstPosition.y, firstPosition.z), 4f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x - 0.4f, firstPosition.y, firstPosition.z + 0.4f), new Vector3(firstPosition.x, firstPosition.y, firstPosition.z + 0.8f), 4f);
        firstPosition = tracks[tracks.Count - 1];

        // Longest diagonal: 5.2 units on each axis, (int)(5.2 × 430) = 2236 samples.
        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x + 5.2f, firstPosition.y, firstPosition.z + 5.2f), 5.2f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x + 0.4f, firstPosition.y, firstPosition.z + 0.4f), new Vector3(firstPosition.x, firstPosition.y, firstPosition.z + 0.8f), 4f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x - 0.4f, firstPosition.y, firstPosition.z + 0.4f), new Vector3(firstPosition.x - 0.8f, firstPosition.y, firstPosition.z), 4f);
        firstPosition = tracks[tracks.Count - 1];

        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x - 3.3f, firstPosition.y, firstPosition.z - 3.3f), 3.3f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x - 0.4f, firstPosition.y, firstPosition.z - 0.4f), new Vector3(firstPosition.x - 0.8f, firstPosition.y, firstPosition.z), 4f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x - 0.4f, firstPosition.y, firstPosition.z + 0.4f), new Vector3(firstPosition.x, firstPosition.y, firstPosition.z + 0.8f), 4f);
        firstPosition = tracks[tracks.Count - 1];

        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x + 1.4f, firstPosition.y, firstPosition.z + 1.4f), 1.4f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x + 0.4f, firstPosition.y, firstPosition.z + 0.4f), new Vector3(firstPosition.x, firstPosition.y, firstPosition.z + 0.8f), 4f);
        firstPosition = tracks[tracks.Count - 1];
        DrawCurve(firstPosition, new Vector3(firstPosition.x - 0.4f, firstPosition.y, firstPosition.z + 0.4f), new Vector3(firstPosition.x - 0.8f, firstPosition.y, firstPosition.z), 4f);
        firstPosition = tracks[tracks.Count - 1];

        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x - 1.9f, firstPosition.y, firstPosition.z - 1.9f), 1.9f);
        firstPosition = tracks[tracks.Count - 1];
    }

    /// <summary>
    /// Mixes 0.46 turns with 1.34 turns; the medium turns make wider corners on the larger outer
    /// loop that ends the layout.
    /// </summary>
    void Road5(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(12.1f, -0.5f, 13.7f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = LineRightToLeft(firstPosition, 750);
        firstPosition = CurveRightToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 1180);
        firstPosition = CurveUpToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 450);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 350);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 300);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        // Two turns back to back with no straight between them: the heading goes −x, then +z, then
        // +x, a U-turn 0.92 units wide along z.
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 310);
        firstPosition = CurveLeftToDown(CurveSizeMedium, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 370);
        firstPosition = CurveUpToLeft(CurveSizeMedium, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 480);
        firstPosition = CurveRightToUp(CurveSizeMedium, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 1200);
        firstPosition = CurveDownToRight(CurveSizeMedium, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 1160);
    }

    /// <summary>
    /// Row connections alternate between small pairs (rows 0.92 apart) and medium pairs (rows 2.68
    /// apart), with most rows 540 or 780 steps long.
    /// </summary>
    void Road6(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(11.53f, -0.5f, 7.4f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = LineDownToUp(firstPosition, 150);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 540);
        firstPosition = CurveRightToUp(CurveSizeMedium, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeMedium, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 540);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 540);
        firstPosition = CurveRightToUp(CurveSizeMedium, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeMedium, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 780);
        firstPosition = CurveLeftToDown(CurveSizeSmall, firstPosition);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 780);
        firstPosition = CurveRightToDown(CurveSizeSmall, firstPosition);
        firstPosition = CurveUpToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 540);
        firstPosition = CurveLeftToDown(CurveSizeMedium, firstPosition);
        firstPosition = CurveUpToLeft(CurveSizeMedium, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 540);
        firstPosition = CurveRightToDown(CurveSizeSmall, firstPosition);
        firstPosition = CurveUpToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 540);
        firstPosition = CurveLeftToDown(CurveSizeMedium, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 520);
    }

    /// <summary>
    /// Uses Road5's step counts and turn sizes with every x direction swapped, except that the
    /// final straight is 1150 steps instead of 1160.
    /// </summary>
    void Road7(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(7.9f, -0.5f, 8.1f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = LineLeftToRight(firstPosition, 750);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 1180);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 450);
        firstPosition = CurveRightToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 350);
        firstPosition = CurveUpToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 300);
        firstPosition = CurveLeftToDown(CurveSizeSmall, firstPosition);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 310);
        firstPosition = CurveRightToUp(CurveSizeMedium, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 370);
        firstPosition = CurveDownToRight(CurveSizeMedium, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 480);
        firstPosition = CurveLeftToDown(CurveSizeMedium, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 1200);
        firstPosition = CurveUpToLeft(CurveSizeMedium, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 1150);
    }

    /// <summary>
    /// Each pass along x is two 580-step runs (2.32 units each) separated by a 6.1-unit jump back,
    /// and passes are joined by small U-turns.
    /// </summary>
    void Road8(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(9.73f, -0.5f, 8.5f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 580);
        // Changing firstPosition adds no point, so tracks holds two neighbouring points about 6.1
        // units apart in x where the next run begins.
        firstPosition = new Vector3(firstPosition.x + 6.1f, firstPosition.y, firstPosition.z);
        firstPosition = LineRightToLeft(firstPosition, 580);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 580);
        firstPosition = new Vector3(firstPosition.x - 6.1f, firstPosition.y, firstPosition.z);
        firstPosition = LineLeftToRight(firstPosition, 580);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 580);
        firstPosition = new Vector3(firstPosition.x + 6.1f, firstPosition.y, firstPosition.z);
        firstPosition = LineRightToLeft(firstPosition, 580);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 580);
        firstPosition = new Vector3(firstPosition.x - 6.1f, firstPosition.y, firstPosition.z);
        firstPosition = LineLeftToRight(firstPosition, 580);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 580);
        firstPosition = new Vector3(firstPosition.x + 6.1f, firstPosition.y, firstPosition.z);
        firstPosition = LineRightToLeft(firstPosition, 580);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 580);
        firstPosition = new Vector3(firstPosition.x - 6.1f, firstPosition.y, firstPosition.z);
        firstPosition = LineLeftToRight(firstPosition, 580);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 580);
        firstPosition = new Vector3(firstPosition.x + 6.1f, firstPosition.y, firstPosition.z);
        firstPosition = LineRightToLeft(firstPosition, 580);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 250);
    }

    /// <summary>
    /// Straight diagonals, each followed by a 6.1-unit jump in −x. The first diagonal moves +3.13
    /// in x and +0.6 in z; the later ones are twice that.
    /// </summary>
    void Road9(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(10f, -0.5f, 8.5f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x + 3.13f, firstPosition.y, firstPosition.z + 0.6f), 3.13f);
        firstPosition = tracks[tracks.Count - 1];

        firstPosition = new Vector3(firstPosition.x - 6.1f, firstPosition.y, firstPosition.z);

        // DrawCurve steps from the last point in tracks, not from beginPoint, so this one-step
        // line first records the post-jump position; without it the next diagonal would march from
        // the old spot.
        firstPosition = LineRightToLeft(firstPosition, 1);
        // 6.26 × 430 gives 2691 samples for this 6.26-unit diagonal.
        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x + 6.26f, firstPosition.y, firstPosition.z + 1.2f), 6.26f);
        firstPosition = tracks[tracks.Count - 1];

        firstPosition = new Vector3(firstPosition.x - 6.1f, firstPosition.y, firstPosition.z);

        firstPosition = LineRightToLeft(firstPosition, 1);
        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x + 6.26f, firstPosition.y, firstPosition.z + 1.2f), 6.26f);
        firstPosition = tracks[tracks.Count - 1];

        firstPosition = new Vector3(firstPosition.x - 6.1f, firstPosition.y, firstPosition.z);

        firstPosition = LineRightToLeft(firstPosition, 1);
        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x + 6.26f, firstPosition.y, firstPosition.z + 1.2f), 6.26f);
        firstPosition = tracks[tracks.Count - 1];

        firstPosition = new Vector3(firstPosition.x - 6.1f, firstPosition.y, firstPosition.z);
        firstPosition = LineRightToLeft(firstPosition, 1);
        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x + 6.26f, firstPosition.y, firstPosition.z + 1.2f), 6.26f);
        firstPosition = tracks[tracks.Count - 1];

        firstPosition = new Vector3(firstPosition.x - 6.1f, firstPosition.y, firstPosition.z);
        firstPosition = LineRightToLeft(firstPosition, 1);
        // The last diagonal is slightly longer, 6.8 by 1.3, with 2924 samples.
        DrawCurve(firstPosition, firstPosition, new Vector3(firstPosition.x + 6.8f, firstPosition.y, firstPosition.z + 1.3f), 6.8f);
        firstPosition = tracks[tracks.Count - 1];
    }

    /// <summary>
    /// Serpentine with straights that mostly shrink (1300, 1080, 860, 620, 400, 200 steps), joined
    /// by small turn pairs.
    /// </summary>
    void Road10(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(7.8f, -0.5f, 8.5f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = LineLeftToRight(firstPosition, 1000);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 1300);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = CurveRightToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 1080);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 680);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 450);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 860);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = CurveRightToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 620);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 230);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        // DownToRight then LeftToUp makes an S-bend: heading +z, then +x, then +z again, shifted
        // 0.92 units in x.
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 400);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = CurveRightToDown(CurveSizeSmall, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 200);
        firstPosition = CurveUpToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 200);
    }

    /// <summary>
    /// Medium turns joined by jumps of 6.1 in x and 8.8 in z; each jump is followed by a one-step
    /// line so the next curve starts from the new spot.
    /// </summary>
    void Road11(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(8.3f, -0.5f, 8.5f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = LineDownToUp(firstPosition, 880);
        firstPosition = CurveDownToLeft(CurveSizeMedium, firstPosition);
        firstPosition = new Vector3(firstPosition.x + 6.1f, firstPosition.y, firstPosition.z);
        // Records the shifted position as a point so the following DrawCurve, which measures from
        // the last track point, starts after the jump.
        firstPosition = LineUpToDown(firstPosition, 1);

        firstPosition = CurveRightToDown(CurveSizeMedium, firstPosition);
        firstPosition = LineUpToDown(firstPosition, 1380);
        firstPosition = new Vector3(firstPosition.x, firstPosition.y, firstPosition.z + 8.8f);
        firstPosition = LineUpToDown(firstPosition, 1);

        firstPosition = CurveUpToRight(CurveSizeMedium, firstPosition);
        firstPosition = new Vector3(firstPosition.x - 6.1f, firstPosition.y, firstPosition.z);
        firstPosition = LineLeftToRight(firstPosition, 700);

        firstPosition = CurveLeftToUp(CurveSizeMedium, firstPosition);
        firstPosition = new Vector3(firstPosition.x, firstPosition.y, firstPosition.z - 8.8f);
        firstPosition = LineRightToLeft(firstPosition, 1);

        firstPosition = CurveDownToLeft(CurveSizeMedium, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 800);
    }

    /// <summary>
    /// Spiral: every quarter turn is 0.2 units larger than the one before.
    /// </summary>
    void Road12(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(10.3f, -0.5f, 10f + additionalZ);
        // Both the turn offset and the curveSize for each quarter, so sample counts grow as the
        // spiral widens.
        float differency = 0.8f;
        firstPosition = FirstUp(firstPosition);

        float bonus = 0.2f;
        // Four laps of four quarters, minus the one skipped on the last lap, give 15 quarters with
        // sizes 0.8, 1.0, … 3.6; the final increment to 3.8 is not used.
        for (int i = 0; i < 4; i++)
        {
            // Turn order within a lap: +x into +z, +z into −x, −x into −z, −z into +x.
            DrawCurve(firstPosition, new Vector3(firstPosition.x + differency, firstPosition.y, firstPosition.z), new Vector3(firstPosition.x + differency, firstPosition.y, firstPosition.z + differency), differency);
            firstPosition = tracks[tracks.Count - 1];
            differency += bonus;
            DrawCurve(firstPosition, new Vector3(firstPosition.x, firstPosition.y, firstPosition.z + differency), new Vector3(firstPosition.x - differency, firstPosition.y, firstPosition.z + differency), differency);
            firstPosition = tracks[tracks.Count - 1];
            differency += bonus;
            DrawCurve(firstPosition, new Vector3(firstPosition.x - differency, firstPosition.y, firstPosition.z), new Vector3(firstPosition.x - differency, firstPosition.y, firstPosition.z - differency), differency);
            firstPosition = tracks[tracks.Count - 1];
            differency += bonus;

            // On the fourth lap the closing quarter is left out, so the spiral ends after its
            // third quarter.
            if (i < 3)
            {
                DrawCurve(firstPosition, new Vector3(firstPosition.x, firstPosition.y, firstPosition.z - differency), new Vector3(firstPosition.x + differency, firstPosition.y, firstPosition.z - differency), differency);
                firstPosition = tracks[tracks.Count - 1];
                differency += bonus;
            }
        }
    }

    /// <summary>
    /// Each lap draws a wide 3.8-unit arch toward −x whose middle bulges 0.5 units into +z, then
    /// two small turns, then the same three mirrored toward +x. Ignoring step lag, each lap climbs
    /// 2.0 units in z, so four laps cover about 8.
    /// </summary>
    void Road13(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(11.9f, -0.5f, 8f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        for (int i = 0; i < 4; i++)
        {
            DrawCurve(firstPosition, new Vector3(firstPosition.x - 1.9f, firstPosition.y, firstPosition.z + 1f), new Vector3(firstPosition.x - 3.8f, firstPosition.y, firstPosition.z), 3.8f);
            firstPosition = tracks[tracks.Count - 1];
            DrawCurve(firstPosition, new Vector3(firstPosition.x - 0.5f, firstPosition.y, firstPosition.z), new Vector3(firstPosition.x - 0.5f, firstPosition.y, firstPosition.z + 0.5f), 1f);
            firstPosition = tracks[tracks.Count - 1];
            DrawCurve(firstPosition, new Vector3(firstPosition.x, firstPosition.y, firstPosition.z + 0.25f), new Vector3(firstPosition.x + 0.5f, firstPosition.y, firstPosition.z + 0.5f), 1f);
            firstPosition = tracks[tracks.Count - 1];


            DrawCurve(firstPosition, new Vector3(firstPosition.x + 1.9f, firstPosition.y, firstPosition.z + 1f), new Vector3(firstPosition.x + 3.8f, firstPosition.y, firstPosition.z), 3.8f);
            firstPosition = tracks[tracks.Count - 1];
            DrawCurve(firstPosition, new Vector3(firstPosition.x + 0.5f, firstPosition.y, firstPosition.z), new Vector3(firstPosition.x + 0.5f, firstPosition.y, firstPosition.z + 0.5f), 1f);
            firstPosition = tracks[tracks.Count - 1];
            DrawCurve(firstPosition, new Vector3(firstPosition.x, firstPosition.y, firstPosition.z + 0.25f), new Vector3(firstPosition.x - 0.5f, firstPosition.y, firstPosition.z + 0.5f), 1f);
            firstPosition = tracks[tracks.Count - 1];
        }

        // Drops the last 1000 points, 4 units of path at Step spacing; RemoveRange throws if fewer
        // than 1000 points exist.
        tracks.RemoveRange(tracks.Count - 1000, 1000);
    }

    /// <summary>
    /// Zigzag whose rows grow by 150 steps (0.6 units) each time, from 200 up to 1350, joined by
    /// small turn pairs.
    /// </summary>
    void Road14(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(10.4f, -0.5f, 8.2f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = LineRightToLeft(firstPosition, 200);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);

        firstPosition = LineLeftToRight(firstPosition, 350);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);

        firstPosition = LineRightToLeft(firstPosition, 500);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);

        firstPosition = LineLeftToRight(firstPosition, 750);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);

        firstPosition = LineRightToLeft(firstPosition, 900);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);

        firstPosition = LineLeftToRight(firstPosition, 1050);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);

        firstPosition = LineRightToLeft(firstPosition, 1200);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);

        firstPosition = LineLeftToRight(firstPosition, 1350);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
    }

    /// <summary>
    /// Zigzag like Road0, with a 710-step opening run, 620-step rows and a closing turn instead of
    /// a final straight.
    /// </summary>
    void Road20(float additionalZ)
    {
        Vector3 firstPosition = new Vector3(11.6f, -0.5f, 8.5f + additionalZ);
        firstPosition = FirstUp(firstPosition);

        firstPosition = LineRightToLeft(firstPosition, 710);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 25);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 620);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 25);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 620);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 25);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 620);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 25);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 620);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 25);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
        firstPosition = LineLeftToRight(firstPosition, 620);
        firstPosition = CurveLeftToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 25);
        firstPosition = CurveDownToLeft(CurveSizeSmall, firstPosition);
        firstPosition = LineRightToLeft(firstPosition, 620);
        firstPosition = CurveRightToUp(CurveSizeSmall, firstPosition);
        firstPosition = LineDownToUp(firstPosition, 25);
        firstPosition = CurveDownToRight(CurveSizeSmall, firstPosition);
    }

    #endregion

    /// <summary>
    /// Turns from heading +x to heading +z around a corner curveSize away; from (10, 0, 8.5) with
    /// 0.46 the corner is (10.46, 0, 8.5) and the end is (10.46, 0, 8.96). Each Curve helper
    /// returns the last added point, because DrawCurve may stop short of its end point.
    /// </summary>
    Vector3 CurveLeftToUp(float curveSize, Vector3 currentPosition)
    {
        DrawCurve(currentPosition, new Vector3(currentPosition.x + curveSize, currentPosition.y, currentPosition.z), new Vector3(currentPosition.x + curveSize, currentPosition.y, currentPosition.z + curveSize), curveSize);
        return tracks[tracks.Count - 1];
    }

    /// <summary>
    /// Turns from heading +x to heading −z; the end is (+curveSize, −curveSize) from the start.
    /// </summary>
    Vector3 CurveLeftToDown(float curveSize, Vector3 currentPosition)
    {
        DrawCurve(currentPosition, new Vector3(currentPosition.x + curveSize, currentPosition.y, currentPosition.z), new Vector3(currentPosition.x + curveSize, currentPosition.y, currentPosition.z - curveSize), curveSize);
        return tracks[tracks.Count - 1];
    }

    /// <summary>
    /// Turns from heading −x to heading +z; the end is (−curveSize, +curveSize) from the start.
    /// </summary>
    Vector3 CurveRightToUp(float curveSize, Vector3 currentPosition)
    {
        DrawCurve(currentPosition, new Vector3(currentPosition.x - curveSize, currentPosition.y, currentPosition.z), new Vector3(currentPosition.x - curveSize, currentPosition.y, currentPosition.z + curveSize), curveSize);
        return tracks[tracks.Count - 1];
    }

    /// <summary>
    /// Turns from heading −x to heading −z; the end is (−curveSize, −curveSize) from the start.
    /// </summary>
    Vector3 CurveRightToDown(float curveSize, Vector3 currentPosition)
    {
        DrawCurve(currentPosition, new Vector3(currentPosition.x - curveSize, currentPosition.y, currentPosition.z), new Vector3(currentPosition.x - curveSize, currentPosition.y, currentPosition.z - curveSize), curveSize);
        return tracks[tracks.Count - 1];
    }

    /// <summary>
    /// Turns from heading −z to heading −x; the end is (−curveSize, −curveSize) from the start.
    /// </summary>
    Vector3 CurveUpToLeft(float curveSize, Vector3 currentPosition)
    {
        DrawCurve(currentPosition, new Vector3(currentPosition.x, currentPosition.y, currentPosition.z - curveSize), new Vector3(currentPosition.x - curveSize, currentPosition.y, currentPosition.z - curveSize), curveSize);
        return tracks[tracks.Count - 1];
    }

    /// <summary>
    /// Turns from heading −z to heading +x; the end is (+curveSize, −curveSize) from the start.
    /// </summary>
    Vector3 CurveUpToRight(float curveSize, Vector3 currentPosition)
    {
        DrawCurve(currentPosition, new Vector3(currentPosition.x, currentPosition.y, currentPosition.z - curveSize), new Vector3(currentPosition.x + curveSize, currentPosition.y, currentPosition.z - curveSize), curveSize);
        return tracks[tracks.Count - 1];
    }

    /// <summary>
    /// Turns from heading +z to heading +x; the end is (+curveSize, +curveSize) from the start.
    /// </summary>
    Vector3 CurveDownToRight(float curveSize, Vector3 currentPosition)
    {
        DrawCurve(currentPosition, new Vector3(currentPosition.x, currentPosition.y, currentPosition.z + curveSize), new Vector3(currentPosition.x + curveSize, currentPosition.y, currentPosition.z + curveSize), curveSize);
        return tracks[tracks.Count - 1];
    }

    /// <summary>
    /// Turns from heading +z to heading −x; the end is (−curveSize, +curveSize) from the start.
    /// </summary>
    Vector3 CurveDownToLeft(float curveSize, Vector3 currentPosition)
    {
        DrawCurve(currentPosition, new Vector3(currentPosition.x, currentPosition.y, currentPosition.z + curveSize), new Vector3(currentPosition.x - curveSize, currentPosition.y, currentPosition.z + curveSize), curveSize);
        return tracks[tracks.Count - 1];
    }

    /// <summary>
    /// Adds number points, each Step further along −z, and returns the last one; a number of 0 or
    /// less adds nothing and returns the input unchanged.
    /// </summary>
    Vector3 LineUpToDown(Vector3 currentPosition, int number)
    {
        for (int i = 0; i < number; i++)
        {
            currentPosition = new Vector3(currentPosition.x, currentPosition.y, currentPosition.z - Step);
            tracks.Add(currentPosition);
        }
        return currentPosition;
    }

    /// <summary>
    /// Same as LineUpToDown but moving along +z.
    /// </summary>
    Vector3 LineDownToUp(Vector3 currentPosition, int number)
    {
        for (int i = 0; i < number; i++)
        {
            currentPosition = new Vector3(currentPosition.x, currentPosition.y, currentPosition.z + Step);
            tracks.Add(currentPosition);
        }
        return currentPosition;
    }

    /// <summary>
    /// Moves along +x, one point per step.
    /// </summary>
    Vector3 LineLeftToRight(Vector3 currentPosition, int number)
    {
        for (int i = 0; i < number; i++)
        {
            currentPosition = new Vector3(currentPosition.x + Step, currentPosition.y, currentPosition.z);
            tracks.Add(currentPosition);
        }
        return currentPosition;
    }

    /// <summary>
    /// Moves along −x, one point per step.
    /// </summary>
    Vector3 LineRightToLeft(Vector3 currentPosition, int number)
    {
        for (int i = 0; i < number; i++)
        {
            currentPosition = new Vector3(currentPosition.x - Step, currentPosition.y, currentPosition.z);
            tracks.Add(currentPosition);
        }
        return currentPosition;
    }

    /// <summary>
    /// Places small markers every 40 points (0.16 units of path) just above ground at y 0.1,
    /// parented under this object.
    /// </summary>
    void Test()
    {
        for (int i = 0; i < tracks.Count; i += 40)
        {
            GameObject clone = Instantiate(test, new Vector3(tracks[i].x, 0.1f, tracks[i].z), test.transform.rotation);
            clone.transform.SetParent(transform);
            clone.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
        }
    }

    /// <summary>
    /// Coroutine: plays the rolling sound, then moves a particle from the path's end toward index
    /// 0, drops a hole at the start and removes both after short waits. It reads tracks as it is
    /// when started, and tracks must not be empty.
    /// </summary>
    public IEnumerator FirstTracking()
    {
        SoundManager.Instance.PlayRollingClip();

        // Starts at the last point, so the particle runs the path backwards.
        int i = tracks.Count - 1;
        GameObject trackTipParticle = Instantiate(trackParticlePref, new Vector3(tracks[i].x, -0.2f, tracks[i].z), trackParticlePref.transform.rotation);
        trackTipParticle.transform.SetParent(transform);

        while (true)
        {
            // WaitForSeconds resumes on a frame, so each hop of 80 points (0.32 units) usually
            // takes at least one frame and the speed follows the frame rate.
            yield return new WaitForSeconds(0.01f);

            // Clamps to 0 instead of going negative: from i = 81 the next value is 1, then 0; from
            // i = 80 it goes straight to 0.
            if (0 < i - 80)
            {
                i -= 80;
            }
            else
            {
                i = 0;
            }
            trackTipParticle.transform.position = new Vector3(tracks[i].x, -0.2f, tracks[i].z);

            if (i == 0)
            {
                break;
            }
        }

        // The hole appears where the path starts, once the tip has reached index 0.
        GameObject tmpRoadHole = Instantiate(trackHolePref, new Vector3(tracks[0].x, -0.2f, tracks[0].z), trackHolePref.transform.rotation);
        tmpRoadHole.transform.SetParent(transform);

        // The tip is destroyed 0.3 s after the hole appears, and the hole 0.2 s after that.
        yield return new WaitForSeconds(0.3f);
        Destroy(trackTipParticle);

        yield return new WaitForSeconds(0.2f);
        Destroy(tmpRoadHole);
    }


    /// <summary>
    /// Samples a quadratic Bezier from beginPoint through control anglePoint to endPoint, then
    /// resamples it so consecutive points are exactly Step apart. Each sample adds at most one
    /// point, so the path can trail the curve and stop short of endPoint; that is why callers
    /// continue from tracks' last point. tracks must already hold a point.
    /// </summary>
    void DrawCurve(Vector3 beginPoint, Vector3 anglePoint, Vector3 endPoint, float curveSize)
    {
        // For example, curveSize 0.46 gives (int)197.8 = 197 samples; values below about 0.0047
        // give a count under 2 and draw nothing.
        int number = (int)(curveSize * 430f);
        float w;
        for (int i = 1; i < number; i++)
        {
            // w runs from 1/(number − 1) up to exactly 1, so the end sample is endPoint and w = 0,
            // the start point itself, is never sampled.
            w = i / ((float)number - 1);
            Vector3 bezierPoint = (1 - w) * (1 - w) * beginPoint + 2 * (1 - w) * w * anglePoint + w * w * endPoint;

            // Samples closer than Step to the last point are skipped, so densely sampled short
            // curves do not add crowded points.
            float diffrenceBetweenPreviusDistance = Vector3.Distance(bezierPoint, tracks[tracks.Count - 1]);
            if (diffrenceBetweenPreviusDistance < Step)
                continue;

            // Moves exactly Step from the last point toward the sample: from x 0 toward a sample
            // at x 0.01 (distance 0.01) the ratio is 0.4, giving x 0.004.
            float nextXPosition = (tracks[tracks.Count - 1].x + ((Step / diffrenceBetweenPreviusDistance) * (bezierPoint.x - tracks[tracks.Count - 1].x)));
            float nextZPosition = (tracks[tracks.Count - 1].z + ((Step / diffrenceBetweenPreviusDistance) * (bezierPoint.z - tracks[tracks.Count - 1].z)));

            // y is copied from the Bezier sample rather than stepped, which keeps the height of
            // the control points.
            tracks.Add(new Vector3(nextXPosition, bezierPoint.y, nextZPosition));
        }
    }
}
