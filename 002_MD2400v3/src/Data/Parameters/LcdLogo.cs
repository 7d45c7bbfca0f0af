using System;
using System.Collections.Generic;

namespace MD2400v3.Data.Parameters
{
    /// <summary>
    /// A logo image for the LCD panels: the file's bytes as loaded and the settings used to
    /// convert it for the panel.
    /// </summary>
    [Serializable]
    public class LcdLogo
    {
        public string Name { get; set; }

        public bool Colors { get; set; }

        public double Scaling { get; set; }

        public double Gamma { get; set; }

        public List<byte> Data { get; private set; }

        public LcdLogo(string name, bool colors, double scaling, double gamma, List<byte> data)
        {
            Name = name;
            Colors = colors;
            Scaling = scaling;
            Gamma = gamma;
            Data = data;
        }
    }
}
