/*
 * Holds the fields of one ICMP echo message (type, code, checksum, identifier, sequence number and
 * payload) as plain properties. Ping fills it, serializes it before and after computing the
 * checksum, and reads Identifier back to match replies.
 */
namespace Cydarel.Core.Network{
using System;

internal sealed class IcmpPacket {
  private byte type;
  private byte subCode;
  /// <summary>
  /// Stays zero until Ping computes the checksum over a serialization with this field still zero.
  /// </summary>
  private ushort checkSum = 0;
  private ushort identifier = 0;
  private ushort sequenceNumber = 0;
  private byte[] data = null;

  internal IcmpPacket() { }

  internal byte[] Data
  {
    get
    {
      return data;
    }
    set
    {
      data = value;
    }
  }
  internal ushort SequenceNumber
  {
    get
    {
      return sequenceNumber;
    }
    set
    {
      sequenceNumber = value;
    }
  }
  internal ushort Identifier
  {
    get
    {
      return identifier;
    }
    set
    {
      identifier = value;
    }
  }
  internal ushort CheckSum
  {
    get
    {
      return checkSum;
    }
    set
    {
      checkSum = value;
    }
  }
  internal byte SubCode
  {
    get
    {
      return subCode;
    }
    set
    {
      subCode = value;
    }
  }
  internal byte Type
  {
    get
    {
      return type;
    }
    set
    {
      type = value;
    }
  }
}
}
