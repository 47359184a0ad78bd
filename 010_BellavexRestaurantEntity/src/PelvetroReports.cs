/*
 * Stores a report definition, with its content held as raw bytes, a category and type, an optional
 * owning organization, and template, clone-source and soft-delete fields. Typed enum views and a
 * UTF-8 text view of Content are computed on read and are not stored.
 */
using Bellavex.Restaurant.Entity.Enums;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;

namespace Bellavex.Restaurant.Entity
{
    public class PelvetroReports : ISoftDeleteEntityWithIntKey
    {
        public int? SystemDefinedKey { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public byte[] Content { get; set; }
        public int ReportCategoryId { get; set; }
        public PelvetroReportCategory ReportCategory { get; set; }

        /// <summary>
        /// Casts ReportCategoryId to the enum and writes it back as an int. The cast does no check,
        /// so an id with no matching enum member gives an unnamed enum value rather than an error.
        /// </summary>
        [NotMapped]
        public ReportCategoriesEnum ReportCategoryEnum { get { return (ReportCategoriesEnum)ReportCategoryId; } set { ReportCategoryId = (int)value; } }

        public int ReportTypeId { get; set; }
        public PelvetroReportType ReportType { get; set; }

        /// <summary>
        /// Works like ReportCategoryEnum, but over ReportTypeId. Setting it to an enum member
        /// stores that member's int value.
        /// </summary>
        [NotMapped]
        public ReportTypesEnum ReportTypeEnum { get { return (ReportTypesEnum)ReportTypeId; } set { ReportTypeId = (int)value; } }

        public bool? PrintEndOfDay { get; set; }
        public bool Deleted { get; set; }
        public bool IsTemplate { get; set; }
        public int? OrganizationId { get; set; }
        public Organization Organization { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime? UpdateDate { get; set; }

        public string SeedFileName { get; set; }

        /// <summary>
        /// Decodes Content as UTF-8 text each time it is read and returns null when Content is
        /// null. It has no setter, so it cannot be used to change Content.
        /// </summary>
        [NotMapped]
        public string ContentJson
        {
            get
            {
                if (Content != null)
                {
                    return Encoding.UTF8.GetString(Content);
                }

                return null;
            }
        }

        public int? ClonedFromId { get; set; }

    }
}
