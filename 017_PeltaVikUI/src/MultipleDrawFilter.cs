/*
 * Combines a list of Infragistics draw filters into one: GetPhasesToFilter ORs together the phases
 * of every filter, and DrawElement offers each phase to the filters in list order, stopping at the
 * first one that returns true.
 */
using System.Collections.Generic;
using Infragistics.Win;

namespace PeltaVik.UI
{
    /// <summary>
    /// DrawFilter aggregator. Allows to use several draw filters.
    /// </summary>
    public class MultipleDrawFilter : IUIElementDrawFilter
    {
        public List<IUIElementDrawFilter> Filters
        {
            // The getter creates an empty list on first access, while the methods below read the
            // field so they never allocate it.
            get => filters ?? (filters = new List<IUIElementDrawFilter>());
            set => filters = value;
        }

        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            if (filters is null)
                return false;

            foreach (IUIElementDrawFilter filter in filters)
            {
                if (filter.DrawElement(drawPhase, ref drawParams))
                    return true;
            }

            return false;
        }

        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            DrawPhase phase = (DrawPhase)0;

            if (filters != null)
            {
                foreach (IUIElementDrawFilter filter in filters)
                    phase |= filter.GetPhasesToFilter(ref drawParams);
            }

            return phase;
        }

        List<IUIElementDrawFilter> filters;
    }
}
