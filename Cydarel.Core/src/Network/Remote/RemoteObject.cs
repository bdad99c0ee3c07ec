namespace Cydarel.Core.Network.Remote {
using System;

/// <summary>
  /// Ein Basisobjekt für eigene serverseitige Remoteobjekte
  /// </summary>
  public class RemoteObject: MarshalByRefObject{
    public RemoteObject(){
    }

  /// <summary>
  /// Damit der Client prüfen kann, ob der Server läuft
  /// </summary>
  public void ConnectionTest(){
  }

  }
}
