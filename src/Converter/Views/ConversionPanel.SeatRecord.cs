/*
 * Defines a private record nested in ConversionPanel that holds one seat's data as plain mutable
 * properties. Each property is backed by its own field, with no validation or change notification.
 * Its text form comes from ToString, which shows the label when one is set and otherwise falls
 * back to the type name.
 */
using System;
using System.Windows.Forms;

namespace Converter.Views
{
    internal partial class ConversionPanel : UserControl
    {
        /// <summary>
        /// Holds no reference to the panel, and every property keeps its default (null strings,
        /// false, 0m) until a caller assigns it.
        /// </summary>
        private class SeatRecord
        {
            private string serial;

            private string seat;

            private string product;

            private string label;

            private bool isActive;

            private string notes;

            private decimal amount;

            private string tag;

            public string Serial
            {
                get
                {
                    return this.serial;
                }
                set
                {
                    this.serial = value;
                }
            }

            public string Seat
            {
                get
                {
                    return this.seat;
                }
                set
                {
                    this.seat = value;
                }
            }

            public string Product
            {
                get
                {
                    return this.product;
                }
                set
                {
                    this.product = value;
                }
            }

            public string Label
            {
                get
                {
                    return this.label;
                }
                set
                {
                    this.label = value;
                }
            }

            public bool IsActive
            {
                get
                {
                    return this.isActive;
                }
                set
                {
                    this.isActive = value;
                }
            }

            public string Notes
            {
                get
                {
                    return this.notes;
                }
                set
                {
                    this.notes = value;
                }
            }

            /// <summary>
            /// Amount is a decimal, so assigned values keep exact base-10 fractions such as 0.10
            /// without binary rounding.
            /// </summary>
            public decimal Amount
            {
                get
                {
                    return this.amount;
                }
                set
                {
                    this.amount = value;
                }
            }

            public string Tag
            {
                get
                {
                    return this.tag;
                }
                set
                {
                    this.tag = value;
                }
            }

            public override string ToString()
            {
                string result;
                // IsNullOrEmpty treats both null and "" as unset, so a record whose Label is ""
                // still shows the type name rather than a blank entry.
                if (string.IsNullOrEmpty(this.Label))
                {
                    // object.ToString yields the full type name, here
                    // Converter.Views.ConversionPanel+SeatRecord, because nested types are joined
                    // with a plus sign.
                    result = base.ToString();
                }
                else
                {
                    // A label made only of spaces is not empty, so it is returned as is.
                    result = this.Label;
                }
                return result;
            }
        }
    }
}
