/*
 * Draws two scrolling line graphs of player and opponent credibility from integer variables in a
 * Fungus flowchart, and shows a face sprite that matches the player's score. Update polls the
 * flowchart flag waitToStart until it is true, then schedules UpdateGraph once; after that,
 * UpdateGraph reschedules itself every updateTime seconds. Each tick appends one point to each
 * line: a score change moves the line by exactly that change, and otherwise it moves by random
 * noise whose sign alternates each tick. Once a line spans more than length units from origin,
 * every point shifts left by one increment and the oldest point is dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using Fungus;

public class Graph : MonoBehaviour {
    public Transform origin;

    public float length = 100;
    public float updateTime = 1f;
    public float graphNoise = 10f;
    public float increments = 0.50f;

    public Color playerColor = Color.blue;
    public Color opponentColor = Color.red;

    public Material lineMaterial;
    public float lineThickness = 3f;

    public Flowchart flowchart;
    public string playerVariableName;
    public string opponentVariableName;
    public GameObject playerGraphObject;
    public GameObject opponentGraphObject;

    public SpriteRenderer smiley;
    public SpriteRenderer frowny;
    public SpriteRenderer neutral;
    public SpriteRenderer medFrown;
    public SpriteRenderer medSmile;
    public Sprite[] smileys;

    /// <summary>
    /// Awake seeds each list with the origin point, so reading the last point never hits an empty
    /// list.
    /// </summary>
    List<Vector3> playerPoints = new List<Vector3>();
    List<Vector3> opponentPoints = new List<Vector3>();

    bool waitToStart;
    /// <summary>
    /// Flips after every tick, so random noise alternates up and down; both lines share the same
    /// sign within a tick.
    /// </summary>
    bool negative;
    /// <summary>
    /// Latches true the first time a line passes length and is never reset, so from then on both
    /// lines scroll every tick.
    /// </summary>
    bool endReached;

    LineRenderer lineRendererPlayer;
    LineRenderer lineRendererOpponent;

    /// <summary>
    /// Scores seen on the previous tick start at 0, so a first nonzero score shows as a boost of
    /// its full value.
    /// </summary>
    int lastPlayerScore;
    int lastOpponentScore;

    bool hasStarted;

    // Use this for initialization
    void Awake () {
        // Load smiley icons, draw timeline
        medSmile.enabled = false;
        smiley.enabled = false;
        frowny.enabled = false;
        medFrown.enabled = false;
        neutral.enabled = true;

        playerPoints.Add(origin.position);
        opponentPoints.Add(origin.position);
        lineRendererPlayer = playerGraphObject.AddComponent<LineRenderer>();
        lineRendererOpponent = opponentGraphObject.AddComponent<LineRenderer>();
        lineRendererPlayer.material = lineMaterial;
        lineRendererPlayer.SetColors(playerColor, playerColor);
        lineRendererPlayer.SetWidth(lineThickness, lineThickness);
        lineRendererOpponent.material = lineMaterial;
        lineRendererOpponent.SetColors(opponentColor, opponentColor);
        lineRendererOpponent.SetWidth(lineThickness, lineThickness);
        // Draws the player line above the opponent line where the two overlap.
        lineRendererPlayer.sortingOrder = lineRendererOpponent.sortingOrder + 1;
    }

    void Update () {
        // Stops polling the flowchart once the graph has started.
        if (!hasStarted)
            waitToStart = flowchart.GetVariable<BooleanVariable>("waitToStart").value;

        if (waitToStart && !hasStarted) { 
            // hasStarted makes this the only Invoke issued from Update; UpdateGraph keeps the loop
            // going after that.
            Invoke("UpdateGraph", updateTime);
            hasStarted = true;
        }
    }

    public void UpdateGraph() {
        // Check difference for opponent credibility -------
        int opponentScore = flowchart.GetVariable<IntegerVariable>(opponentVariableName).value;
        if (opponentScore != lastOpponentScore) {
            // There is a change, show a boost
            int boost = opponentScore - lastOpponentScore;
            // For example, a score going from 10 to 15 gives a boost of 5, so the new point sits 5
            // units above the last one.
            UpdateGraph(lineRendererOpponent, opponentPoints, boost);
            lastOpponentScore = opponentScore;
        }
        else {
            UpdateGraph(lineRendererOpponent, opponentPoints, null);
        }


        // Check difference for player credibility -------
        int playerScore = flowchart.GetVariable<IntegerVariable>(playerVariableName).value;
        if (playerScore != lastPlayerScore) {
            // There is a change, show a boost
            int boost = playerScore - lastPlayerScore;
            UpdateGraph(lineRendererPlayer, playerPoints, boost);
            lastPlayerScore = playerScore;
        }
        else {
            UpdateGraph(lineRendererPlayer, playerPoints, null);
        }

        // Face bands: 50 and up gives the smiley, 30 to 49 the medium smile, -44 to -15 the medium
        // frown, -45 and below the frown, and -14 to 29 neutral.
        if (playerScore < 50 && playerScore >= 30)
        {
            medSmile.enabled = true;
            smiley.enabled = false;
            frowny.enabled = false;
            medFrown.enabled = false;
            neutral.enabled = false;
        }
        else if (playerScore >= 50)
        {
            medSmile.enabled = false;
            smiley.enabled = true;
            frowny.enabled = false;
            medFrown.enabled = false;
            neutral.enabled = false;
        }
        else if (playerScore > -45 && playerScore <= -15)
        {
            medSmile.enabled = false;
            smiley.enabled = false;
            frowny.enabled = false;
            medFrown.enabled = true;
            neutral.enabled = false;
        }
        else if (playerScore <= -45)
        {
            medSmile.enabled = false;
            smiley.enabled = false;
            frowny.enabled = true;
            medFrown.enabled = false;
            neutral.enabled = false;
        }
        else
        {
            medSmile.enabled = false;
            smiley.enabled = false;
            frowny.enabled = false;
            medFrown.enabled = false;
            neutral.enabled = true;
        }

        negative = !negative;
        // Rescheduling here keeps the graph ticking even after gameOver stops new points from
        // being added.
        Invoke("UpdateGraph", updateTime);
    }

    private void UpdateGraph(LineRenderer lineRenderer, List<Vector3> points, int? pointBoost) {
        Vector3 point = points[points.Count-1];
            // While gameOver is set, no point is added and the line is not redrawn.
            if (!GameController.controller.gameOver) {
            float y;
            if (pointBoost.HasValue) {
                // Change the graph by the boost the player has received.
                y = (float)pointBoost;
            } else {
                // Random graph generation
                y = Random.Range(0, graphNoise);
                y *= negative ? -1 : 1;
            }
            // Each new point advances x by increments (0.5 by default).
            Vector3 newPoint = new Vector3(point.x + increments, point.y + y, point.z);
            points.Add(newPoint);
            adjustGraph(lineRenderer, points);
        }   
    }

    private void adjustGraph(LineRenderer lineRenderer, List<Vector3> points) {
        if (endReached || checkEndReached(points)) {
            // Vector3 is a struct, so each point is removed, shifted left by increments and
            // reinserted at the same index to keep the order.
            for (int i = 0; i < points.Count; i++) {
                Vector3 point = points[i];
                points.RemoveAt(i);
                point.x -= increments;
                points.Insert(i, point);
            }
            // Dropping the oldest point keeps the count steady while scrolling, because each tick
            // adds exactly one point.
            points.RemoveAt(0);
        }

        lineRenderer.SetVertexCount(points.Count);
        lineRenderer.SetPositions(points.ToArray());
    }

    private bool checkEndReached(List<Vector3> points) {
        float lastPointX = points[points.Count - 1].x;
        float originPointX = origin.position.x;

        // For example, with origin x at 0, length 100 and increments of 0.5, the end is reached
        // when the last point reaches x 100.5, on the 201st tick.
        endReached = (lastPointX - originPointX) > length;
        return endReached;
    }
}
