/*
 * Declares one part of ApplicationData, an MBRObj whose constructor only hands its parent to the
 * base.
 */
using System;
using System.Windows.Forms;
   
 
 
using GalmeLio; 
using System.Runtime.Serialization.Formatters.Binary; 

namespace GalmeLio
{
    [Serializable()]
    public partial class ApplicationData : MBRObj
    {
        public ApplicationData(object parent) : base(parent)
        {
        }
    }
}
