/*
 * One side-menu child entry: GroupPosition ties it to its header, Image is a drawable resource id,
 * and a false IsVisible collapses its row.
 */
using System;

namespace ParentPlus_Android.Model
{
    public class ExpandedLeftChildMenuModel
    {
        public ExpandedLeftChildMenuModel()
        {
        }

        public String Name { get; set; }

        public int Image { get; set; }

        public int GroupPosition { get; set; }
        public Boolean IsVisible { get; set; }
    }
}
