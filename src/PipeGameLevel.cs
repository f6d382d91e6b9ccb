using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using EduUtils.GameUtil;

/// <summary>
/// Follows one route from startPoint through the grid and reports whether it reaches endPoint.
/// </summary>
public class PipeGameLevel : MonoBehaviour
{
    public PipeLevel _pipeLevelManager;

    public PipeElementGrid _atachedGrid;

    public LineDrawer _lineDrawer;
    public Material _material;

    public Transform _goodTarget;
    public Transform _badTarget;

    public LineRenderer _lineRenderer;

    public BoxCollider2D startPoint;
    public BoxCollider2D endPoint;

    [SerializeField]
    private PipeElement[] endPoints;
    [SerializeField]
    PipeElement firstPipe;
    [SerializeField]
    PipeElement[] lastPipes;

    [ReadOnly]
    public bool pathIsComplete;

    private bool _badIsConnected = false;

    private List<Vector3> path;
    private List<PipeElement> pipeRouteList;

    public event UnityAction<bool> OnCheck;
    public event UnityAction OnComplete;

    #region MonoBehavior

    void Start()
    {
        endPoints = GetPipes(PipeType.END);
        // Every END-type pipe in the grid counts as a possible last pipe.
        lastPipes = endPoints;

        _lineDrawer.OnLineDrawComplete += LineDrawComplete;

        CheckPath();

    }

    #endregion

    #region Callbacks

    private void LineDrawComplete(LineDrawer line, string name)
    {
        OnComplete?.Invoke();
    }

    #endregion

    /// <summary>
    /// Takes the first pipe in the list and checks collisions of the attached pipes neighbors.
    /// If no neighbors found the current pipe will be marked as end pipe and the chain is complete and checks are done.
    /// </summary>
    public void CheckPath()
    {
        // Tiles are rotated by changing transforms, so collider bounds must be synced before the
        // overlap checks.
        Physics2D.SyncTransforms();

        PipePathCollision col = firstPipe.activePipe.getColision(startPoint);
        if (col == null)
        {
            Debug.Log("Path terminates at first  pipe");
            pathIsComplete = false;
            _badIsConnected = false;

            return;
        }

        //Start building path
        pipeRouteList = new List<PipeElement>();
        path = new List<Vector3>();
        pipeRouteList.Add(firstPipe);
        path.Add(firstPipe.activePipe.getExitCollider(col.collider).transform.position);

        BoxCollider2D lastCollider = null;

        // The route leaves the first pipe by the other opening of the pair that the start station
        // touches.
        BoxCollider2D startCollider = firstPipe.activePipe.getExitCollider(col.collider);

        bool foundEnd = false;
        // Each pass moves one tile along, and stops when no neighbour touches the current exit or
        // when a last pipe touches endPoint.
        while (!foundEnd)
        {
            int lastPipeIndex = pipeRouteList.Count - 1;

            //Path enters last pipe from a new entrance
            if (pipeRouteList[lastPipeIndex].activePipe.getExitCollider(lastCollider) == null)
            {                
                // lastCollider is not an opening of this pipe on the first pass, when it is null,
                // so the opening found from the start is used.
                lastCollider = startCollider;
            }
            else
            {
                lastCollider = pipeRouteList[lastPipeIndex].activePipe.getExitCollider(lastCollider);
            }

            //Get neighbors of last pipe, find neighbors in grid
            GridPoint[] neighborPositions =
                _atachedGrid.getNeighbors(_atachedGrid.getPositionOfDirectChild(pipeRouteList[lastPipeIndex]));

            //Check if the collider is colliding with a neighbor to the last pipe
            PipePathCollision neighborCol = CheckCollisions(lastCollider, neighborPositions);

            //Found a wrong collision (path points into wall) mark the end and stop
            if (neighborCol == null)
            {
                foundEnd = true;

                Debug.Log("Path terminates wrong:" + pipeRouteList[lastPipeIndex]);
                pathIsComplete = false;
                _badIsConnected = false;

                continue;
            }

            lastCollider = neighborCol.collider;
            
            //Add the neighbor to the list
            pipeRouteList.Add(neighborCol.target.parentElement);
            path.Add(neighborCol.collider.transform.position);

            int i = Array.IndexOf(lastPipes, neighborCol.target.parentElement);
            if (i != -1)
            {
                //Found a last pipe check if it connects to the end point
                if (lastPipes[i].activePipe.getColision(endPoint) != null)
                {
                    foundEnd = true;

                    pathIsComplete = true;

                    Debug.Log("Path terminates at end station");
                    // Only a route from the good station draws the line and finishes the level; a
                    // bad route is reported only once until it is broken.
                    if (firstPipe._startsFromGoodStation)
                    {
                        OnCheck?.Invoke(true);

                        List<Vector3> allPositions = new List<Vector3>();

                        allPositions.Add(startPoint.transform.position);
                        for (int s = 0; s < pipeRouteList.Count; s++)
                        {
                            allPositions.Add(pipeRouteList[s].transform.position);
                        }

                        allPositions.Add(pipeRouteList[pipeRouteList.Count - 1]._end.position);
                        _lineDrawer.DrawLineAnimated(allPositions.ToArray(), "line");
                    }
                    else if(!_badIsConnected)
                    {
                        _badIsConnected = true;
                        OnCheck?.Invoke(false);
                    }
                }
                else
                {
                    // A last pipe that does not touch endPoint clears the flag, but the walk goes
                    // on from there.
                    _badIsConnected = false;
                }
            }
        }
    }

    public IEnumerator DoFill()
    {

        Debug.Log("Start fill!");
        // Needs at least one CheckPath that got past the first pipe; pipeRouteList is also used
        // and must be set.
        if (path != null && pipeRouteList.Count > 0)
        {
            List<Vector3> allPositions = new List<Vector3>();

            allPositions.Add(startPoint.transform.position);
            for(int s = 0; s < pipeRouteList.Count;s++)
            {
                allPositions.Add(pipeRouteList[s].transform.position);
            }
            allPositions.Add(pipeRouteList[pipeRouteList.Count - 1]._end.position);

            _lineDrawer.DrawLineAnimated(allPositions.ToArray(), "line");

            var lineParent = new GameObject("lineHolder");

            for (int i = 1; i < allPositions.Count; i++)
            {
                GameObject newLine = new GameObject(String.Format("Line{0}", i));
                newLine.transform.SetParent(lineParent.transform);

                var newPoints = new[] {allPositions[i - 1], allPositions[i]};

                LineRenderer lineRenderer = newLine.AddComponent<LineRenderer>();
                lineRenderer.positionCount = 2;
                lineRenderer.widthMultiplier = 0.5f;
                lineRenderer.startColor = Color.green;
                lineRenderer.endColor = Color.green;
                lineRenderer.numCapVertices = 10;
                lineRenderer.material = _material;
                lineRenderer.sortingLayerName = "foreground4";

                lineRenderer.SetPosition(0, newPoints[0]);
                lineRenderer.SetPosition(1, newPoints[0]);

                // Draws the segments one after another, like LineDrawer, but under a separate
                // lineHolder object.
                yield return DOTween.To(() => lineRenderer.GetPosition(1), x => lineRenderer.SetPosition(1, x), newPoints[1],0.5f)
                    .SetEase(Ease.Linear)
                    .Play()
                    .WaitForCompletion();

            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void OnDrawGizmos()
    {

        Gizmos.color = Color.red;
        if (path != null && pipeRouteList.Count > 0)
        {
            for (int i = 0; i < pipeRouteList.Count - 1; i++)
            {
                Gizmos.DrawLine(pipeRouteList[i].transform.position, pipeRouteList[i + 1].transform.position);
            }
            
        }
    }

    #region Helper functions


    /// <summary>
    /// Extracts all pipe from a level based on pipeType
    /// </summary>
    /// <param name="pipeType">PipeType we are interested in.</param>
    /// <returns>Array of pipes</returns>
    private PipeElement[] GetPipes(PipeType pipeType)
    {
        List<PipeElement> res = new List<PipeElement>();
        foreach(PipeElement p in _atachedGrid)
        {
            if (p._type == pipeType)
            {
                res.Add(p);
            }
        }

        return res.ToArray();
    }

	/// <summary>
	/// Checks if a collider collides with any of the pipes of a list of grid positions.
	/// </summary>
	/// <param name="lastCollider">Collider we want to check for collisions</param>
	/// <param name="neighborPositions"> Neighbords position in grid</param>
	/// <returns>The pipe and collider that collides with the lastcollider</returns>
	private PipePathCollision CheckCollisions(BoxCollider2D lastCollider, GridPoint[] neighborPositions)
    {
        foreach (GridPoint p in neighborPositions)
        {
            // The grid is indexed as [x][y]; the first neighbour touching lastCollider wins.
            PipeElement target = _atachedGrid[p.x][p.y];
            PipePathCollision col = target.activePipe.getColision(lastCollider);
            if (col != null)
            {
                return col;
            }
        }

        return null;
    }
    #endregion
}
