using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Core.Services.ReportingService.Dto;

namespace TellaLin.UIDataModel.Reports {
    /// <summary>
    /// A report entity, which "wraps" a proper code entity for the
    /// purpose of aggregating data over multiple code entities.
    /// 
    /// A report entity is the base interface for objects used by
    /// native SQL reports.
    /// </summary>
    [TypeDescriptionProvider(typeof (CustomFieldService.CustomFieldTypeDescriptionProvider))]
    public abstract class ReportEntity :
        IReportEntity, ICustomFields
    {

        public List<ICustomField> CustomFields { get; } = new List<ICustomField>();

        // allow native structure access to custom fields by string
        // e.g. entity["SPSDEPARTMENT0"]
        public Object this[string fieldName]
        {
            // Name matching is exact and case-sensitive, and the first field with that name wins,
            // so a duplicate name shadows later entries. An unknown name reads as null.
            get { return CustomFields.FirstOrDefault(fn => fn.Name == fieldName)?.Value; }
            set
            {
                // Setting an unknown name does nothing: no field is added and no error is raised,
                // so writes only reach fields already in CustomFields.
                var toChange = CustomFields.FirstOrDefault(fn => fn.Name == fieldName);
                if (toChange != null) toChange.Value = value;
            }
        }

        /// <summary>
        /// [abstract] entity ID, defined by derived class
        /// </summary>
        public abstract Guid Id { get; }
    }
}
