/*
 * Property attribute for serialized fields that carries add, remove and drag flags plus an
 * optional header property name; the parameterless and header-only constructors chain to the full
 * one with all three flags set to true.
 */
using UnityEngine;

namespace Malee
{
	public class ReorderableAttribute : PropertyAttribute
	{
		public bool add;
        public bool remove;
        public bool draggable;

        // The name of the string field that will be used for the header
        public string headerNameProperty;

		public ReorderableAttribute() : this(null) { }
        public ReorderableAttribute(string headerNameProperty) : this(true, true, true, headerNameProperty) { }

        public ReorderableAttribute(bool add, bool remove, bool draggable, string headerNameProperty = null)
		{
			this.add = add;
            this.remove = remove;
            this.draggable = draggable;
            this.headerNameProperty = headerNameProperty;
		}
	}
}
