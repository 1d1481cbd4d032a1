/*
 * Adapts a communication channel to the Modbus library's stream interface, so the library's reads
 * and writes go to the channel's Receive and Send. A non-OK status from either call is raised as a
 * TimeoutException named after that status. Disposing the adapter also disposes the channel.
 */
using System;

using ObvaVex;
using ObvaVex.Communication;
using ObvaVex.Modbus.IO;

namespace Rendarel.Modbus
{
    public class ModbusChannelAdapter : DisposableEntity, ObvaVex.Modbus.IO.IStreamResource
    {
        private readonly ICommChannel channel;
        private int readTimeout;
        private int writeTimeout;

        public ModbusChannelAdapter(ICommChannel channel) => this.channel = channel;

        /// <summary>
        /// Gets the channel the frames go through
        /// </summary>
        public ICommChannel Channel => this.channel;

        /// <summary>
        /// -1 is the value this adapter reports as an infinite timeout.
        /// </summary>
        public int InfiniteTimeout => -1;

        public int ReadTimeout
        {
            get => this.channel.ReceiveTimeout;
            // The value is passed on to the channel, so the getter reads it back from there.
            set { this.readTimeout = value; this.channel.SetReceiveTimeout(value); }
        }

        public int WriteTimeout
        {
            get => this.channel.SendTimeout;
            // The setter only records the value, while the getter reports the channel's own send
            // timeout.
            set => this.writeTimeout = value;
        }

        /// <summary>
        /// Clearing pending input is delegated to the channel's Reset.
        /// </summary>
        public void DiscardInBuffer()
            => this.channel.Reset();

        public int Read(byte[] buffer, int offset, int count)
        {
            // A count of -1 reads nothing and returns 0 without touching the channel.
            if(count == -1)
            { return 0; }

            Err result = this.channel.Receive(buffer,offset,count);
            if (result != Err.OK)
            { 
                throw new TimeoutException(result.ToString());
            }
            // Receive returns only a status, so success reports the whole requested count.
            return count;
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            Err result = this.channel.Send(buffer, offset, count);
            if (result != Err.OK)
            {
                throw new TimeoutException(result.ToString());
            }
        }

        protected override void OnDispose()
        {
            this.channel.Dispose();
            base.OnDispose();
        }
    }
}
