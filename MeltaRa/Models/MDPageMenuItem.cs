/*
 * A menu entry holding an id, a title and the page type to open, which defaults to Page.
 */
using System;
using Xamarin.Forms;

namespace MeltaRa.Models
{
    public class MDPageMenuItem
    {
        public MDPageMenuItem()
        {
            TargetType = typeof(Page);
        }
        public int Id { get; set; }
        public string Title { get; set; }

        public Type TargetType { get; set; }
    }
}
