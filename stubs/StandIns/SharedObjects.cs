// Stand-in for the maker's shared objects package, which cannot be had: plain data classes.
using System;

namespace ZENVELIX.Common.Objects.Shared
{
    /// <summary>A title's name entry.</summary>
    public class NameProperty
    {
        public string Name { get; set; }
    }
}

namespace ZENVELIX.Common.Domain.Shared.Objects.Company
{
    /// <summary>One holiday of the year.</summary>
    public class YearlyHoliday
    {
        public string Name { get; set; }
        public DateTime Date { get; set; }
    }
}
