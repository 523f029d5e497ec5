/*
 * Runs a delegate on a control's UI thread, asynchronously or blocking, and discards any
 * exception, including one thrown by the delegate during Invoke.
 */
using System;
using System.Windows.Forms;

namespace GalmeLio
{
    public class Threadings
    {
        public static void BeginInvoke(Control control, Delegate cur_delegate, object[] oa)
        {
            try
            {
                control.BeginInvoke(cur_delegate, oa);
            }
            catch (Exception)
            { }
        }

        public static void Invoke(Control control, Delegate cur_delegate, object[] oa)
        {
            try
            {
                control.Invoke(cur_delegate, oa);
            }
            catch
            {
            }
        }
    }
}
