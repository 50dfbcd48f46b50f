/*
 * Bundles a list of official holidays, an optional owning district and a cut flag into one object
 * marked serializable. Each constructor stores the caller's list reference, not a copy, so later
 * edits to that list show through Holidays.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Model.PublicHolidays;

namespace TellaLin.HolidayEditor
{
    [Serializable]
    public class HolidayClipboardData
    {
        private readonly IDistrict parent;
        private bool markedAsCut = false;

        private readonly List<IOfficialHoliday> holidayCollection = new List<IOfficialHoliday>();

        private HolidayClipboardData()
        {

        }

        /// <summary>
        /// Data-Entitäten in die Zwischenablage kopieren / um Kopien einzufügen
        /// </summary>
        /// <param name="holidays"></param>
        public HolidayClipboardData(List<IOfficialHoliday> holidays)
        {
            // Replaces the empty default list; passing null leaves Holidays returning null.
            holidayCollection = holidays;

        }

        public HolidayClipboardData(List<IOfficialHoliday> holidays, IDistrict parent)
        {
            holidayCollection = holidays;
            this.parent = parent;

        }

        public HolidayClipboardData(List<IOfficialHoliday> holidays,IDistrict parent, bool markedAsCutParm)
        {
            holidayCollection = holidays;
            this.parent = parent;
            markedAsCut = markedAsCutParm;
        }

        public static Type GetClipboardType()
        {
            // Builds a throwaway instance through the private constructor only to read its runtime
            // type.
            return new HolidayClipboardData().GetType();
        }

        /// <summary>
        /// Exposed as a non-generic ICollection, so readers must cast each item back to
        /// IOfficialHoliday.
        /// </summary>
        public System.Collections.ICollection Holidays
        {
            get
            {
                return this.holidayCollection;
            }
        }

        /// <summary>
        /// Unlike Parent, this flag can still change after construction.
        /// </summary>
        public bool MarkedAsCut
        {
            get
            {
                return markedAsCut;
            }
            set
            {
                markedAsCut = value;
            }
        }

        public IDistrict Parent
        {
            get
            {
                return parent;
            }
        }

    }
}
