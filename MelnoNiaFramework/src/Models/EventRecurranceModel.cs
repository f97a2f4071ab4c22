/*
 * Describes how an event repeats: a has-run flag, an interval count with a unit string, and a list
 * of day strings. Interval defaults to 1. The copy constructor appends the source's days to this
 * model's own new list, so the two models never share one list.
 */
using System.Collections.Generic;

namespace MelnoNia.Framework.Models
{
    public class EventRecurranceModel
    {
        public EventRecurranceModel() : base() { }
        public EventRecurranceModel(EventRecurranceModel model) : base()
        {
            if (model != null)
            {
                HasRun = model.HasRun;
                IntervalUnit = model.IntervalUnit;
                Interval = model.Interval;
                Days.AddRange(model.Days);
            }
        }

        public bool HasRun { get; set; }
        public string IntervalUnit { get; set; } = string.Empty;
        public int Interval { get; set; } = 1;
        public List<string> Days { get; set; } = new List<string>();
    }
}
