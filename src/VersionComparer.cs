using System;
using System.Collections.Generic;

namespace AppLimit.NetSparkle
{
    /// <summary>
    /// Version比較方法
    /// </summary>
    public class VersionComparer : IComparer<Version>
    {
        /// <summary>
        /// Version比較方法
        /// </summary>
        /// <param name="x">比較值左</param>
        /// <param name="y">比較值右</param>
        /// <returns>1：比較值左大於比較值右,0：比較值左等於比較值右,-1：比較值左小於比較值右</returns>
        public int Compare(Version x, Version y)
        {
            // Compares Major, Minor, Build, then Revision, in that order. An unset Build or
            // Revision is -1, so 1.2 sorts before 1.2.0. Neither argument may be null.
            if (x.Major == y.Major && x.Minor == y.Minor)
            {
                if (x.Build == y.Build)
                    return x.Revision.CompareTo(y.Revision);

                return x.Build.CompareTo(y.Build);
            }

            return x.Major != y.Major ? x.Major.CompareTo(y.Major) : x.Minor.CompareTo(y.Minor);
        }
    }
}
