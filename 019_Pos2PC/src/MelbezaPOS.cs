/*
 * Wraps a PcPosClassLibrary.PCPOS card terminal reached over TCP or a serial port. Each
 * constructor subscribes to the terminal's DataRecieved event. The handler republishes the result
 * through pos_DataRecived and then finishes and closes the connection. Sale runs the blocking sale
 * call on a new thread, while Ghabz and Balance block the caller.
 */
using System;
using System.Threading;

namespace Pos2PC
{
    public class MelbezaPos
    {
        private PcPosClassLibrary.PCPOS _MelbezaPOS;

        public MelbezaPos(int Port, string IP)
        {
            try
            {
            // Failures here are logged rather than thrown, unlike in the serial-port constructor.
            _MelbezaPOS = new PcPosClassLibrary.PCPOS(Port, IP);
            _MelbezaPOS.DataRecieved += new PcPosClassLibrary.DataRecievedEventHandler(pos_DataRecived_);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public MelbezaPos(string SerialPortName)
        {
            _MelbezaPOS = new PcPosClassLibrary.PCPOS(SerialPortName);
            _MelbezaPOS.DataRecieved += new PcPosClassLibrary.DataRecievedEventHandler(pos_DataRecived_);
        }
        public void Sale(decimal Price)
        {
            Thread Thread = new Thread(() =>
            {
                try
                {
                    // The cast drops any fraction, so 1500.75 becomes 1500; exceptions are logged
                    // because nothing else observes this thread.
                    _MelbezaPOS.SyncSale((long)Price);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            });
            Thread.Start();
        }

        public event pos_DataRecivedEventHandler pos_DataRecived;
        public delegate void pos_DataRecivedEventHandler(object sender, PcPosClassLibrary.DataRecievedArgs e);
        public void Ghabz(string Shenas_Ghabz, string Shenas_Pardakht)
        {
            _MelbezaPOS.SyncBillPayment(Shenas_Ghabz, Shenas_Pardakht);
        }
        public void Balance()
        {
            _MelbezaPOS.SyncBalanceEnquiry();
        }

        /// <summary>
        /// Runs when the library reports a transaction reply; subscribers see the result before the
        /// connection is finished and closed.
        /// </summary>
        private void pos_DataRecived_(object sender, PcPosClassLibrary.DataRecievedArgs e)
        {
            On_DataRecived(e);
            _MelbezaPOS.Finish();
            _MelbezaPOS.Close();
        }

        protected virtual void On_DataRecived(PcPosClassLibrary.DataRecievedArgs e)
        {
            if (pos_DataRecived != null)
            {
                pos_DataRecived(this, e);
            }
        }

        /// <summary>
        /// Finish and Close are tried separately, so a failure in Finish still lets Close run.
        /// </summary>
        public void closePorts()
        {
            try
            {
                _MelbezaPOS.Finish();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            try
            {
                _MelbezaPOS.Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }

    }

}
