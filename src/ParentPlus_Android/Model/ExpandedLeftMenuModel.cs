/*
 * One side-menu header: Image is a drawable resource id, and a false IsVisible makes the adapter
 * draw it as an empty frame.
 */
using System;

namespace ParentPlus_Android.Model
{
    public class ExpandedLeftMenuModel
    {
        public ExpandedLeftMenuModel()
        {
        }

        public string Name { get; set; }
        public int Image { get; set; }
        public Boolean IsVisible { get; set; }
        public bool HasSubMenu { get; set; }
    }
}
