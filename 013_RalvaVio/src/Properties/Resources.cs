using System;
using System.Drawing;

namespace RalvaVio.Properties
{
    /// <summary>
    /// The program's resources: the tray icon, embedded from tortaren_servidor_128.ico (a blank
    /// placeholder: the product's own icon is not part of this source).
    /// </summary>
    internal static class Resources
    {
        internal static Icon tortaren_servidor_128
        {
            get
            {
                return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("RalvaVio.Properties.tortaren_servidor_128.ico"));
            }
        }
    }
}
