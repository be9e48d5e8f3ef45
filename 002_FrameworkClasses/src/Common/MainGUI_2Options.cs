/*
 * Defines TaskGUIItem, which records one task GUI element with its containers, and
 * TargetAreasAndLocations, a lookup over areas. Each area entry pairs a key with an area text and
 * a dictionary of location keys to location texts. The Get methods translate keys to texts and
 * texts back to keys. Any failure, such as a null dictionary, an unknown key or no match, is
 * caught and returned as "---" rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using XUtils.Classes;

namespace FrameworkClasses.Common {
    public class TaskGUIItem {
        public EnumNumber number;
        public EnumGUIItem guiItem;
        /// <summary>
        /// Starts at int.MaxValue, so an item whose height is never assigned keeps that value.
        /// </summary>
        public int height = int.MaxValue;
        public Grid grid;
        public Canvas canvas;
        public FrameworkElement control;
        public EnumGUIItemsParams param;

        public Viewport3D viewport3D;           //  01 Version
        public StackPanel stackPanel;           //  01 Version
    }




    public  class TargetAreasAndLocations{
        public Dictionary<string, TargetAreaAndLocations> targetAreasAndLocations;

        /// <summary>
        /// Returns the area texts in dictionary enumeration order. A null dictionary throws inside
        /// Select and is caught, giving {"---"}. An empty dictionary gives an empty array, not the
        /// placeholder.
        /// </summary>
        public string[] GetTextAreas() {
            try {
                return targetAreasAndLocations.Select(item => item.Value.area).ToArray();
            }
            catch {
                return  new string[]{"---"};
            }
        }

        /// <summary>
        /// If the key is missing and first is true, this returns the first area's text, or "---"
        /// when there is no area.
        /// </summary>
        public string GetTextArea(string area, bool first = true) {
            try {
                // First with a predicate scans the entries one by one instead of using the
                // dictionary's key lookup. A missing key throws InvalidOperationException, which
                // sends control to the fallback.
                var x = targetAreasAndLocations.First(item => item.Key == area);
                return x.Value.area;
            }
            catch {
                if (first) {
                    // The ?. chain lets the fallback itself survive a null dictionary. With areas
                    // {"A": "Left"}, GetTextArea("X") returns Left, and GetTextArea("X", false)
                    // returns "---".
                    return targetAreasAndLocations?.Values.FirstOrDefault()?.area ?? "---";
                }
                return "---";
            }
        }

        /// <summary>
        /// Reverse lookup: returns the key of the first entry whose area text equals textArea. If
        /// two areas share a text, the first in enumeration order wins. No match or a null
        /// dictionary gives "---".
        /// </summary>
        public string GetTargetArea(string textArea) {
            try {
                var x = targetAreasAndLocations.First(item => item.Value.area == textArea);
                return  x.Key;
            }
            catch {
                return "---";
            }
        }

        /// <summary>
        /// Indexing throws KeyNotFoundException for an unknown area. That case, like a null
        /// dictionary, a null area argument or null locations, yields {"---"}.
        /// </summary>
        public string[] GetTextLocations(string area) {
            try {
                return targetAreasAndLocations[area].locations.Select( item => item.Value).ToArray();
            }
            catch {
                return new string[]{"---"};
            }
        }
        
        /// <summary>
        /// This is the same fallback as GetTextArea: the area's first location, or "---" for an
        /// unknown area.
        /// </summary>
        public string GetTextLocation(string area, string location, bool first = true) {
            try {
                var x = targetAreasAndLocations[area].locations.First(item => item.Key == location);
                return x.Value;
            }
            catch {
                if (first) {
                    // When the area is missing, FirstOrDefault returns a default pair whose Value
                    // is null, so the ?. chain falls through to "---".
                    return targetAreasAndLocations?.FirstOrDefault(item => item.Key == area).Value?.locations?.Values.FirstOrDefault() ?? "---";
                }
                return "---";
            }
        }

        /// <summary>
        /// Reverse of GetTextLocation within one area. It returns the key of the first location
        /// whose text equals textLocation, or "---" for an unknown area, no match or null data.
        /// </summary>
        public string GetTargetLocation(string area, string textLocation) {
            try {
                var x = targetAreasAndLocations[area].locations.First(item => item.Value == textLocation);
                return  x.Key;
            }
            catch {
                return "---";
            }
        }

    }


    /// <summary>
    /// One area: its text plus a location dictionary that has no initializer and is null until
    /// assigned.
    /// </summary>
    public class TargetAreaAndLocations{
        public string area = string.Empty;
        public Dictionary<string,string> locations;

    }


}
