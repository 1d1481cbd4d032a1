/*
 * Base for each optional section: it keeps the section's bytes and reads length, type and version
 * from the first three, which headerless subclasses override.
 */
using System;

namespace Rendarel.Modbus
{
    public abstract class OptionalSection
    {
        public virtual byte Lenght => this.Payload[0];
        public virtual byte Type => this.Payload[1];
        public virtual byte Version => this.Payload[2];
        public byte[] Payload { get; }

        public abstract OptionalSectionType SectionType { get; }
       
        public OptionalSection(byte[] data)
        {
            this.Payload = data;
        }
    }
}
