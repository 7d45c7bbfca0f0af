/*
 * Holds one memory byte along with its page and position in the grid. A new cell starts at 0, not
 * writable and not asked. SetDefault makes it writable and loads the byte into both Default and
 * Value, so reads see the default until SetValue replaces Value.
 */
using System;

namespace MisaVia.Detector.NVM
{
    [Serializable]
    public class ValueNVM
    {
        public bool Writable { get; set; }
        public bool ValueAsked { get; set; }
        public byte Default { get; set; }
        public byte Value { get; set; }
        public byte Page { get; set; }
        public byte Position { get; set; }

        public ValueNVM()
            : this(0, 0)
        {
            ValueAsked = false;
        }

        public ValueNVM(byte page, byte position)
        {
            Writable = false;
            ValueAsked = false;
            Value = 0;
            Default = 0;
            Page = page;
            Position = position;

            ValueAsked = false;
        }

        public void SetDefault(byte defaultvalue)
        {
            Writable = true;
            Default = defaultvalue;
            Value = defaultvalue;
        }
    }
}
