/*
 * Groups record indices into runs of adjacent memory, so that contiguous records can be handled as
 * one section. Each record occupies RecordSize bytes at MemoryOffset plus index times size. A new
 * record joins the first section it touches at either end, or opens a new section.
 */
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Targeting.DataLogs.Utils
{
  public class LogMemoryManager
  {
    public IEnumerable<LogMemorySection> Sections
      => sections;

    public uint MemoryOffset { get; }
    public uint RecordSize { get; }

    private readonly List<LogMemorySection> sections = new List<LogMemorySection>();

    #region Ctor

    public LogMemoryManager(uint memoryOffset, uint recordSize)
    {
      MemoryOffset = memoryOffset;
      RecordSize = recordSize;
    }

    #endregion

    public void AddRecord(uint recordIndex)
    {
      // For example, offset 100, size 8 and index 3 give 124.
      uint offset = MemoryOffset + (RecordSize * recordIndex);

      // Matches a section that starts right after the record or ends right at its start; only the
      // first such section is extended.
      var section = sections.FirstOrDefault(item => (item.Offset == offset + RecordSize) || (offset == (item.Offset + item.Size)));

      if (section == null)
      {
        section = new LogMemorySection(recordIndex, offset, RecordSize);
        sections.Add(section);
        return;
      }

      section.AddRecord(recordIndex, offset, RecordSize);
    }
  }

  public class LogMemorySection
  {
    public uint StartRecordIndex { get; private set; }
    public uint RecordsCount { get; private set; }

    public uint Offset { get; private set; }
    public uint Size { get; private set; }

    public LogMemorySection(uint index, uint offset, uint size)
    {
      StartRecordIndex = index;
      Offset = offset;
      Size = size;
      RecordsCount = 1;
    }

    /// <summary>
    /// Grows the section at whichever end the record touches; a record that touches neither end
    /// changes nothing.
    /// </summary>
    public void AddRecord(uint index, uint offset, uint size)
    {
      //add before
      if (Offset == (offset + size))
      {
        // Adding before moves the start back, so StartRecordIndex follows the lowest index.
        Offset = offset;
        Size += size;
        StartRecordIndex = index;
        RecordsCount++;
      }
      //add after
      else if (offset == (Offset + Size))
      {
        Size += size;
        RecordsCount++;
      }
    }
  }
}
