/*
 * Keeps a list of score records keyed by Id, sorts it every frame and feeds the leading records
 * into the score bars in rank order. OnNewScore inserts or replaces a record, and RemoveScore
 * drops one. When the leader's Id changes, its transform is passed to TopTankTargetReceiver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScoreboardView : MonoBehaviour
{

    public ITargetReceiver TopTankTargetReceiver;
    public List<ScoreBarView> scoreBars = new List<ScoreBarView>();

    private List<Record> scores = new List<Record>();
    private RecordComparer recordComparer = new RecordComparer();

    struct Record
    {
        public int Id;
        public string Name;
        public int Score;
        public Transform Target;
    }

    private Record topRecord = new Record { Id = -1 };

    private void Update()
    {
        scores.Sort(recordComparer);
        // Only as many rows are filled as there are both bars and records; extra bars keep their
        // last text.
        for (int i = 0; i < scoreBars.Count && i < scores.Count; i++)
        {
            var scoreBar = scoreBars[i];
            var rec = scores[i];
            scoreBar.SetNick(rec.Name);
            scoreBar.SetScore(rec.Score);
            scoreBar.CustomUpdate();
        }

        if (scores.Count > 0 && topRecord.Id != scores[0].Id)
        {
            topRecord = scores[0];
            TopTankTargetReceiver.SetTarget(topRecord.Target);
        }
    }

    public void OnNewScore(Level level)
    {
        var newRec = new Record();
        newRec.Name = level.Name;
        newRec.Score = level.Score;
        newRec.Id = level.Id;
        newRec.Target = level.Owner;

        var id = level.Id;
        for (int i = 0; i < scores.Count; i++)
        {
            var r = scores[i];
            if (r.Id == id)
            {
                scores[i] = newRec;
                return;
            }
        }

        scores.Add(newRec);
    }

    public void RemoveScore(int id)
    {
        for (int i = 0; i < scores.Count; i++)
        {
            if (scores[i].Id == id)
            {
                scores.RemoveAt(i);
                return;
            }
        }
    }

    private class RecordComparer : IComparer<Record>
    {
        /// <summary>
        /// A higher score ranks first, and equal scores put the higher Id first. For example, (Id
        /// 2, score 10) comes before (Id 5, score 8), and (Id 7, score 10) comes before (Id 2,
        /// score 10).
        /// </summary>
        public int Compare(Record x, Record y)
        {
            if (x.Score == y.Score)
                return y.Id - x.Id;

            return y.Score - x.Score;
        }
    }
}
