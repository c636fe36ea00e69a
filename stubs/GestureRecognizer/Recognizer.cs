// Stand-in for the Gesture Recognizer asset: drawn lines compared with the recognizer's gesture
// patterns. Each line is resampled to a fixed number of points, moved to its center (and scaled to
// a unit box when asked), and the pattern with the least mean point distance wins.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GestureRecognizer
{
    public class GestureLine
    {
        public List<Vector2> points = new List<Vector2>();
    }

    public class GestureData
    {
        public List<GestureLine> lines = new List<GestureLine>();

        public GestureLine LastLine => lines[lines.Count - 1];
    }

    // A gesture the recognizer knows, by id (for example "Triangle", "Square", "Circle").
    public class GesturePattern
    {
        public string id;
        public GestureData gesture = new GestureData();
    }

    public class Score
    {
        public float score;
    }

    public class RecognitionResult
    {
        public static readonly RecognitionResult Empty = new RecognitionResult();

        public GesturePattern gesture;
        public Score score = new Score();
    }

    public class Recognizer : MonoBehaviour
    {
        private const int Samples = 32;

        // The known gestures (the host fills them, as the asset's pattern files would).
        public List<GesturePattern> patterns = new List<GesturePattern>();

        // Safe on a worker thread: it touches no engine object. The score is 1 for the same shape
        // and falls to 0 at a mean distance of half the unit box.
        public RecognitionResult Recognize(GestureData data, bool normalizeScale)
        {
            RecognitionResult best = RecognitionResult.Empty;
            List<Vector2[]> drawn = Prepare(data, normalizeScale);
            if (drawn.Count == 0)
            {
                return best;
            }
            foreach (GesturePattern pattern in patterns)
            {
                List<Vector2[]> known = Prepare(pattern.gesture, normalizeScale);
                if (known.Count != drawn.Count)
                {
                    continue;
                }
                float distance = 0f;
                for (int l = 0; l < drawn.Count; l++)
                {
                    distance += Enumerable.Range(0, Samples).Average(i => Vector2.Distance(drawn[l][i], known[l][i]));
                }
                float score = Mathf.Clamp01(1f - distance / drawn.Count / 0.5f);
                if (score > best.score.score)
                {
                    best = new RecognitionResult { gesture = pattern, score = new Score { score = score } };
                }
            }
            return best;
        }

        private static List<Vector2[]> Prepare(GestureData data, bool normalizeScale)
        {
            List<Vector2[]> lines = new List<Vector2[]>();
            foreach (GestureLine line in data?.lines ?? new List<GestureLine>())
            {
                if (line?.points == null || line.points.Count == 0)
                {
                    continue;
                }
                Vector2[] p = Resample(line.points);
                Vector2 center = new Vector2(p.Average(v => v.x), p.Average(v => v.y));
                float size = Mathf.Max(p.Max(v => v.x) - p.Min(v => v.x), p.Max(v => v.y) - p.Min(v => v.y));
                float scale = normalizeScale && size > 0f ? 1f / size : 1f;
                lines.Add(p.Select(v => (v - center) * scale).ToArray());
            }
            return lines;
        }

        // Points at equal distances along the line.
        private static Vector2[] Resample(List<Vector2> points)
        {
            float total = 0f;
            for (int i = 1; i < points.Count; i++)
            {
                total += Vector2.Distance(points[i - 1], points[i]);
            }
            Vector2[] result = new Vector2[Samples];
            int seg = 1;
            float walked = 0f;
            for (int s = 0; s < Samples; s++)
            {
                float want = total * s / (Samples - 1);
                while (seg < points.Count - 1 && walked + Vector2.Distance(points[seg - 1], points[seg]) < want)
                {
                    walked += Vector2.Distance(points[seg - 1], points[seg]);
                    seg++;
                }
                if (points.Count == 1)
                {
                    result[s] = points[0];
                    continue;
                }
                float len = Vector2.Distance(points[seg - 1], points[seg]);
                result[s] = Vector2.Lerp(points[seg - 1], points[seg], len > 0f ? (want - walked) / len : 0f);
            }
            return result;
        }
    }
}
