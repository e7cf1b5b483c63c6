/*
 * Callback type: takes a path and current position, returns Vector3 points.
 */
using UnityEngine;

public delegate Vector3[] GetNextTargetDelegate(Pathfinding.Path p, Vector3 currentPosition);
