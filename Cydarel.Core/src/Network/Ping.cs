/*
 * Sends one ICMP echo request over a raw IPv4 socket and reports the outcome as a PingResult.
 * PingServer resolves the target and builds an IcmpPacket with a 32-byte payload. It serializes
 * the packet, computes the Internet checksum over those bytes, stores the checksum and serializes
 * again. It then sends the packet and reads replies until a matching echo reply arrives or about
 * one second passes. Serialize and checkSum serve only that path, and ResultToString maps each
 * result to German text.
 */
namespace Cydarel.Core.Network{
using System;
using System.Net;
using System.Net.Sockets;
using Cydarel.Core.Logging;
using Cydarel.Core.License;

public sealed class Ping{
  const int ICMP_ECHO = 8;
  const int SOCKET_ERROR = -1;
  private static void GetLicense() {
    CydarelLicenseManager.Validate(typeof(Ping));
  }

  /// <summary>
  /// Sends one ICMP echo over a raw socket and waits about 1 s for the echo reply. Raw sockets
  /// usually need administrator rights. A receive timeout gives PING_TIMEOUT; any other socket
  /// error, such as missing rights for the raw socket, is thrown to the caller.
  /// </summary>
  public static PingResult PingServer(string server)
	{
    GetLicense();
    Socket _socket = null;
    Log _log = null;
    IPHostEntry _serverHostEntry = null;
    IPHostEntry _myHostEntry = null;
    EndPoint _endPointServer = null;
    EndPoint _endPointCurrentServer = null;
    IcmpPacket _packetToSend = null;
    byte[] _packetBuffer = null;
    byte[] _returnBuffer = null;
    ushort[] _packetUshortBuffer = null;
    ushort _packetCheckSum;
    int _tickCount = 0;
    int _bytesReceived = 0;
    // Payload length in bytes; together with the 8-byte ICMP header the packet is 40 bytes.
    int _pingData = 32;
    int _packedSize = 0;
    int _packetSent = 0;
    int _ushLoop = 0;
    int _bufferLength = 0;
    bool _answered = false;
    PingResult _result = PingResult.HOST_NOT_RESPONDING;
    _log = LogManager.GetLogger(typeof(Ping));
    _log.Info("Starte den Ping zum Rechner " + server);
    try {
      _log.Debug("Erstelle ein Socket");
      _socket = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);
      _log.Debug("Setze die Socket-Optionen");
      // Each ReceiveFrom blocks for at most 1000 ms; a wait that runs out surfaces as a
      // SocketException with TimedOut and becomes PING_TIMEOUT below.
      _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
      try {
        _log.Debug("Bestimme den Hostnamen des anzupingendne Rechners");
        _serverHostEntry = Dns.GetHostByName(server);
      }
      catch {
        _socket.Close();
        _result = PingResult.HOST_NOT_FOUND;
        _log.Error("Der anzupingende Rechner konnte nicht gefunden werden");
      }
      // Only the first resolved address is pinged, and replies are matched against that address.
      _endPointServer = new IPEndPoint(_serverHostEntry.AddressList[0], 0);
      _log.Debug("Lese meine eigene IP");
      // The local address only seeds the endpoint passed by ref to ReceiveFrom, which overwrites
      // it with each packet's sender.
      _myHostEntry = Dns.GetHostByName(Dns.GetHostName());
      _endPointCurrentServer = new IPEndPoint(_myHostEntry.AddressList[0], 0);
      _log.Debug("Erstelle ein Packet zum senden");
      //Erstelle das Packet
      _packetToSend = new IcmpPacket();
      _packetToSend.Type = ICMP_ECHO;
      _packetToSend.SubCode = 0;
      // The checksum field must be zero in the first serialization because the checksum is
      // computed over the packet with that field cleared.
      _packetToSend.CheckSum = UInt16.Parse("0");
      // Replies are accepted only if they echo this identifier.
      _packetToSend.Identifier = UInt16.Parse("45");
      _packetToSend.SequenceNumber = UInt16.Parse("0");
      _packetToSend.Data = new byte[_pingData];
      for (int i = 0; i < _packetToSend.Data.Length; i++) {
        _packetToSend.Data[i] = (byte)'#';
      }
      // The header has 8 bytes: type, code, a 2-byte checksum, a 2-byte identifier and a 2-byte
      // sequence number; 32 + 8 = 40.
      _packedSize = _pingData + 8;
      _packetBuffer = new byte[_packedSize];

      _bufferLength = Serialize(_packetToSend, ref _packetBuffer, _packedSize, _pingData);

      if (_bufferLength == -1) {
        _result = PingResult.PACKET_CREATE_ERROR;
        _log.Error("Fehler beim Erstellen des Pakets");
      }

      // Reads the bytes as 16-bit words in machine byte order; 40 bytes give Ceiling(40 / 2) = 20
      // words.
      _packetUshortBuffer = new ushort[Convert.ToInt32(Math.Ceiling(Convert.ToDouble(_bufferLength) / 2))];

      for (int i = 0; i < _packetUshortBuffer.Length; i++) {
        _packetUshortBuffer[i] = BitConverter.ToUInt16(_packetBuffer, _ushLoop);
        _ushLoop += 2;
      }
      _packetCheckSum = checkSum(_packetUshortBuffer, _packetUshortBuffer.Length);

      _packetToSend.CheckSum = _packetCheckSum;

      // The packet is written into a fresh buffer so that the stored checksum lands in bytes 2 and
      // 3.
      _packetBuffer = new byte[_packedSize];

      _bufferLength = Serialize(_packetToSend, ref _packetBuffer, _packedSize, _pingData);

      if (_bufferLength == -1) {
        _result = PingResult.PACKET_CREATE_ERROR;
        _log.Error("Fehler beim Erstellen des Packets");
      }

      _log.Debug("Sende das Paket");
      // Start of the roughly one-second window that the receive loop checks.
      _tickCount = Environment.TickCount;
      if ((_packetSent = _socket.SendTo(_packetBuffer, _packedSize, 0, _endPointServer)) == SOCKET_ERROR) {
        _result = PingResult.PACKET_NOT_SEND;
        _log.Error("Fehler beim Senden des Pakets");
      }
      _returnBuffer = new byte[256];
      do {
        _log.Debug("Versuche Daten vom Rechner zu empfangen");
        // The raw socket gets every ICMP packet, so only an echo reply (type 0) from the pinged
        // address with this packet's identifier counts. The ICMP header follows the IP header,
        // whose length in 4-byte words is the low half of its first byte.
        _bytesReceived = _socket.ReceiveFrom(_returnBuffer, 256, 0, ref _endPointCurrentServer);
        if (_bytesReceived == SOCKET_ERROR) {
          _result = PingResult.HOST_NOT_RESPONDING;
          _log.Error("Fehler beim Empfangen. Der Host antwortet nicht");
          _answered = true;
          break;
        }
        else if (_bytesReceived > 0
          && ((IPEndPoint)_endPointCurrentServer).Address.Equals(((IPEndPoint)_endPointServer).Address)
          && _returnBuffer[(_returnBuffer[0] & 0x0F) * 4] == 0
          && BitConverter.ToUInt16(_returnBuffer, (_returnBuffer[0] & 0x0F) * 4 + 4) == _packetToSend.Identifier) {
          _log.Debug("Erfolg. Der Rechner wurde gefunden");
          _result = PingResult.PING_SUCCESS;
          _answered = true;
          break;
        }
      }
      while ((Environment.TickCount - _tickCount) <= 1000);
      // Only a break sets _answered, so if it is unset here the window ran out without a matching
      // reply.
      if (!_answered) {
        _log.Error("Ein Timeout ist eingetreten");
        _result = PingResult.PING_TIMEOUT;
      }
      }
    catch (SocketException e) {
      // Only a receive timeout becomes a result; every other socket error is rethrown after
      // finally closes the socket.
      if (e.SocketErrorCode != SocketError.TimedOut)
        throw;
      _log.Error("Ein Timeout ist eingetreten");
      _result = PingResult.PING_TIMEOUT;
    }
    catch {}
    finally {
      if (_socket != null)
        _socket.Close();
    }
    return _result;
  }

  /// <summary>
  /// Writes the packet into buffer in wire order and returns the number of bytes written, or -1
  /// when that count differs from packetSize. The multi-byte fields come from BitConverter, so they
  /// are in the machine's byte order.
  /// </summary>
  private static int Serialize(IcmpPacket _packet, ref byte[] buffer, int packetSize, int pingData)
  {
    int result = 0;
    int offset = 0;
    byte[] typeBytes = null;
    byte[] subCodeBytes = null;
    byte[] checkSumBytes = null;
    byte[] identifierBytes = null;
    byte[] sequenceNumberBytes = null;

    typeBytes = new byte[1];
    typeBytes[0] = _packet.Type;

    subCodeBytes = new byte[1];
    subCodeBytes[0] = _packet.SubCode;

    checkSumBytes = BitConverter.GetBytes(_packet.CheckSum);
    identifierBytes = BitConverter.GetBytes(_packet.Identifier);
    sequenceNumberBytes = BitConverter.GetBytes(_packet.SequenceNumber);

    Array.Copy(typeBytes, 0, buffer, offset, typeBytes.Length);
    offset += typeBytes.Length;

    Array.Copy(subCodeBytes, 0, buffer, offset, subCodeBytes.Length);
    offset += subCodeBytes.Length;

    Array.Copy(checkSumBytes, 0, buffer, offset, checkSumBytes.Length);
    offset += checkSumBytes.Length;

    Array.Copy(identifierBytes, 0, buffer, offset, identifierBytes.Length);
    offset += identifierBytes.Length;

    Array.Copy(sequenceNumberBytes, 0, buffer, offset, sequenceNumberBytes.Length);
    offset += sequenceNumberBytes.Length;

    Array.Copy(_packet.Data, 0, buffer, offset, pingData);
    offset += pingData;

    result = offset;

    // Example: 1 + 1 + 2 + 2 + 2 + 32 = 40 matches the 40 passed in, so 40 is returned.
    if (offset != packetSize)
      result = -1;
    return result;
  }

  /// <summary>
  /// Computes the Internet checksum: it sums the words in an int, folds the carries back into the
  /// low 16 bits and returns the one's complement.
  /// </summary>
  private static ushort checkSum(ushort[] buffer, int size) {
    int cksum = 0;
    int counter;
    string current = null;
    string high16 = null;
    for (counter = 0; counter < size; counter++) {
      cksum += Convert.ToInt32(buffer[counter]);
    }
    // Example: a sum of 0x12345 folds to 0x1 + 0x2345 = 0x2346; the next step adds any carry this
    // fold produced.
    cksum = (cksum >> 16) + (cksum & 0xffff);
    cksum += (cksum >> 16);
    // The complement of a non-negative int is negative, so its hex string is the full 8-digit
    // two's-complement form. The last four digits are the low 16 bits: ~0x2346 gives "ffffdcb9",
    // and the result is 0xDCB9.
    current = Convert.ToString(~cksum, 16);
    high16 = current.Substring(current.Length - 4, 4);
    return Convert.ToUInt16(high16, 16);

  }

  /// <summary>
  /// Gibt einen beliebigen PingResult-Wert als String zurück
  /// </summary>
  public static string ResultToString(PingResult result) {
    string retVal = null;
    GetLicense();
    // For any value without a case, retVal stays null and null is returned.
    switch (result) {
      case PingResult.HOST_NOT_FOUND:
        retVal = "Der Host konnte nicht gefunden werden";
        break;
      case PingResult.HOST_NOT_RESPONDING:
        retVal = "Der Host antwortet nicht";
        break;
      case PingResult.PACKET_CREATE_ERROR:
        retVal = "Das Packet konnte nicht erstellt werden";
        break;
      case PingResult.PACKET_NOT_SEND:
        retVal = "Das Packet konnte nicht versendet werden";
        break;
      case PingResult.PING_SUCCESS:
        retVal = "Der Ping war erfolgreich";
        break;
      case PingResult.PING_TIMEOUT:
        retVal = "Der Ping wurde wegen Zeitüberschreitung abgebrochen";
        break;
    }
    return retVal;
  }
}
}
