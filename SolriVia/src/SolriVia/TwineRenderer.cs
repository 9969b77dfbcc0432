/*
 * Draws a short-lived jagged line between two points. Each enabled instance registers itself by
 * GameObject name in a shared static table. The static Play looks an instance up, stores the
 * endpoints and restarts a coroutine that randomises the vertices, widths and colours, then fades
 * the line out and hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SolriVia
{
    public class TwineRenderer : MonoBehaviour
    {
        /// <summary>
        /// Shared by all instances and keyed by GameObject name; Dictionary.Add throws if two
        /// enabled twines share a name.
        /// </summary>
        static Dictionary<string, TwineRenderer> twines = new Dictionary<string, TwineRenderer>();

        [Range(2, 50)]
        public int minPoints = 2,
                maxPoints = 5;
        [Range(0.01f, 5f)]
        public float minWidth = 1,
                     maxWidth = 2;
        [Range(0.1f, 5f)]
        public float minDuration = 1,
                     maxDuration = 2;
        [Tooltip("The intensity with which points along the line will displace"), Range(0.01f, 5f)]
        public float maxPointDisplacement = 1;

        public Color minColour, maxColour;
        LineRenderer line;

        int points;
        float startWidth, endWidth;
        Color startColour, endColour;

        Vector3 startPos, endPos;

        void OnEnable()
        {
            twines.Add(name, this);
            line = GetComponent<LineRenderer>();
            line.enabled = false;
        }

        void OnDisable()
        {
            twines.Remove(name);
        }

        void Setup()
        {
            // Integer Random.Range excludes its max, so the +1 lets maxPoints itself be picked.
            points = Random.Range(minPoints, maxPoints + 1);
            line.SetVertexCount(points);

            startWidth = Random.Range(minWidth, maxWidth);
            endWidth = Random.Range(minWidth, maxWidth);
            line.SetWidth(0, endWidth);

            startColour = minColour.RandTo(maxColour);
            endColour = minColour.RandTo(maxColour);
            line.SetColors(startColour, endColour);

            line.SetPosition(0, startPos);

            if (points > 2) {
                for(int i = 1; i < points - 1; i++) {
                    // Interior vertex i sits at i/points of the way along; with 4 points, vertices
                    // 1 and 2 sit at 1/4 and 1/2 before each is offset by up to
                    // maxPointDisplacement.
                    Vector3 pos = startPos + (endPos - startPos) * ((float)i / points);
                    pos += Random.insideUnitSphere * maxPointDisplacement;
                    line.SetPosition(i, pos);
                }
            }

            line.SetPosition(points - 1, endPos);
        }

        public static void Play(string twineName, Vector3 _startPos, Vector3 _endPos)
        {
            // Names with no registered twine are ignored.
            if (twines.ContainsKey(twineName))
            {
                TwineRenderer twine = twines[twineName];
                twine.startPos = _startPos;
                twine.endPos = _endPos;

                // Stopping first makes a replay restart the fade instead of running two fades on
                // one line.
                twine.StopAllCoroutines();
                twine.StartCoroutine(twine.Play());
            }
        }

        IEnumerator Play()
        {
            line.enabled = true;
            Setup();
            float duration = Random.Range(minDuration, maxDuration);

            float t = 0;
            while(t < 1)
            {
                line.SetWidth(startWidth.Lerp(0, t), endWidth.Lerp(0, t));
                line.SetColors(startColour.LerpTo(Color.clear, t), endColour.LerpTo(Color.clear, t));

                // With duration 2, t reaches 1 after about two seconds at any frame rate.
                t += Time.deltaTime / duration;
                yield return null;
            }

            line.enabled = false;
        }
    }
}
