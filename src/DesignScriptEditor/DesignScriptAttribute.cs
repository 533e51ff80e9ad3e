using System;

namespace DesignScriptEditor
{
    /// <summary>
    /// Marks a member of a design script for the UI design tool, with the label and description it
    /// shows, the kind of view the member belongs to ("Collection", "Scrollview"...), its index in
    /// that view and whether it links to the view. Marker only: the game never reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class DesignScriptAttribute : Attribute
    {
        public DesignScriptAttribute(string label, string description)
        {
            this.label = label;
            this.description = description;
        }

        public string label { get; private set; }

        public string description { get; private set; }

        public string kind { get; set; }

        public int index { get; set; }

        public bool link { get; set; }
    }
}
