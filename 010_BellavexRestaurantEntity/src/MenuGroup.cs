/*
 * Models a menu group that can nest under a parent group, forming a tree through Parent and
 * Children, and joins menus through MenuGroupMenu and products through ProductMenuGroup. It also
 * keeps a layer and display order. Three unmapped properties carry in-memory data: a hierarchy
 * list and children and product counts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace Bellavex.Restaurant.Entity
{
    public class MenuGroup : ISoftDeleteEntityWithIntKey
    {

        public int Id { get; set; }
        public string Name { get; set; }
        public int LanguageId { get; set; }
        public int RecordScopeId { get; set; }
        public int? MainId { get; set; }
        public bool Active { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }
        public bool Deleted { get; set; }
        public bool Clone { get; set; }
        public int? OriginId { get; set; }
        public int Layer { get; set; }
        public int DisplayOrder { get; set; }
        /// <summary>
        /// Nullable, so a top-level group has no parent; ParentGroupId below is a separate
        /// non-nullable int.
        /// </summary>
        public int? ParentId { get; set; }
        public bool SubMenuGroup { get; set; }
        public int ParentGroupId { get; set; }
        public MenuGroup Parent { get; set; }
        public List<MenuGroup> Children { get; set; }
        public List<MenuGroupMenu> Menus { get; set; }
        public int OrganizationId { get; set; }
        public Organization Organization { get; set; }
        public List<ProductMenuGroup> Products { get; set; }
        public Language Language { get; set; }


        /// <summary>
        /// Starts as an empty list, so a new instance has a usable Hierarchy; like the two counts
        /// below, it is not stored in the database.
        /// </summary>
        [NotMapped]
        public List<int> Hierarchy { get; set; } = new List<int>();


        /// <summary>
        /// Not mapped; both counts stay 0 until code fills them in.
        /// </summary>
        [NotMapped]
        public int ChildrenCount { get; set; }

        [NotMapped]
        public int ProductCount { get; set; }
    }
}
