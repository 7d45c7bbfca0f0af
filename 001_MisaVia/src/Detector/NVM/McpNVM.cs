/*
 * Clears LiveStatus and sets 15 at (0, 10), 0 at (1, 1) and 2 at (1, 2), seeding nothing under 2,
 * 3 or 4.
 */
using System;

using MisaVia.Protocol;

namespace MisaVia.Detector.NVM
{
    [Serializable]
    public class McpNVM : SoteriaNVM
    {
        public McpNVM()
            : base()
        {
            this.LiveStatus = false;
            GetValue(0, 10).SetDefault(15);
            GetValue(1, 1).SetDefault(0);
            GetValue(1, 2).SetDefault(2);
        }
    }
}
