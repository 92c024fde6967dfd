/*
 * Keeps a list of replies the client is waiting for after sending packets. SendPckResponsePck
 * registers a ResponsePck for each tracked request, ResponsePckDel removes the matching entry when
 * a reply arrives, and CheckResponsePck ages every entry by the elapsed time it is given. When an
 * entry outlives its limit, the client either reconnects and clears everything or just drops that
 * entry. A separate accumulated delay, fPckDelayTime, is kept for display and mapped to a value
 * from 1 to 6.
 */
using UnityEngine;
using System.Collections.Generic;
public class RequestPck {

    /// <summary>
    /// Accumulated by PckDelayAddTime and reset by InitDelayTime; read through GetDisPlayDelay.
    /// </summary>
    public float fPckDelayTime;
    int curImgIndex;

    List<ResponsePck> listResponsePck = new List<ResponsePck>();

    public RequestPck()
    {

    }

    public void SendPckResponsePck( byte PckID, byte PckSubID )
    {
        // With ServerType 0 nothing is tracked, so no timeout or reconnect can come from this
        // class.
        if (Managers.Packet.ServerType == 0)
        {
            return;
        }
        if( PckID == (byte)0x1D ) //GAMEROOM
        {
            // 게임정보
            if( PckSubID == (byte)0x30 )
            {
                // The game-info request waits for any reply with main ID 0x73, since bOnlyID
                // ignores the sub ID, and allows 17 seconds before reconnecting.
                listResponsePck.Add( new ResponsePck( (byte)0x00, (byte)0x73, (byte)0x00, true, 17.0f ) );
            }
            // 캐릭터 
            else if( PckSubID == 0x01 ||
                     PckSubID == 0x20 ||
                     PckSubID == 0x18 ||
                     PckSubID == 0x10 ||
                     PckSubID == 0x11 ||
                     PckSubID == 0x12 ||
                     PckSubID == 0x13 ||
                     PckSubID == 0x14 ||
                     PckSubID == 0x1C ||
                     PckSubID == 0x24 ||
                     PckSubID == 0x27 )
            {
                // Character requests expect a reply with the same IDs, using the defaults of 10
                // seconds and reconnect on timeout.
                listResponsePck.Add( new ResponsePck( (byte)0x00, (byte)PckID, (byte)PckSubID ) );
            } 
        }
        else if( PckID == (byte)0x24 ) // SCHEDULE
        {
            // 친구의 도움
            listResponsePck.Add( new ResponsePck( (byte)0x00, (byte)0x21, (byte)0x01 ) );
        }
        else if( PckID == (byte)0x5E ) // ENDING
        {
            // 엔딩 순위
            if( PckSubID == (byte)0x10 )
            {
                // This overload sets bDPT to false, so if the rank reply is missing after 3
                // seconds the entry is simply dropped without reconnecting.
                listResponsePck.Add( new ResponsePck( (byte)0x00, (byte)0x5E, (byte)0x12, 3.0f, false ) );
            }
        }
        else if( PckID == (byte)0x4A ) // MESSAGE
        {
            if( PckSubID == (byte)0x31 ||
                PckSubID == (byte)0x32 ||
                PckSubID == (byte)0x33 ||
                PckSubID == (byte)0x34 ||
                PckSubID == (byte)0x35 ||
                PckSubID == (byte)0x36 ||
                PckSubID == (byte)0x37 ||
                PckSubID == (byte)0x38 ||
                PckSubID == (byte)0x43 ||
                PckSubID == (byte)0x44 ||
                PckSubID == (byte)0x51 )
            {
                listResponsePck.Add( new ResponsePck( (byte)0x00, (byte)PckID, (byte)PckSubID ) );
            }
        }
        else if( PckID == (byte)0xA8 )
        {
            // Sub IDs 1 to 3 under 0xA8 expect an identical reply.
            if(PckSubID == 3 || PckSubID == 1 ||  PckSubID == 2)
            {
                listResponsePck.Add(new ResponsePck((byte)0x00, (byte)PckID, (byte)PckSubID));
            }
        }
        else if( PckID == (byte)0x63 ) // NIMBUS
        {
            if( PckSubID == (byte)0x02 ||
                PckSubID == (byte)0x03 ||
                PckSubID == (byte)0x05 )
            {
                listResponsePck.Add( new ResponsePck( (byte)0x00, (byte)PckID, (byte)PckSubID ) );
            }
        }
        else if( PckID == (byte)0x59 ) // USETOOLS
        {
            if( PckSubID == (byte)0x04 ||
                PckSubID == (byte)0x02 ||
                PckSubID == (byte)0x13 ||
                PckSubID == (byte)0x17 ||
                PckSubID == (byte)0x1B ||
                PckSubID == (byte)0x1C ||
                PckSubID == (byte)0x1D ||
                PckSubID == (byte)0x20 ||
                PckSubID == (byte)0x24 ||
                PckSubID == (byte)0x25 ||
                PckSubID == (byte)0x26 ||
                PckSubID == (byte)0x27 ||
                PckSubID == (byte)0x21 ||
                PckSubID == (byte)0x31 ||
                PckSubID == (byte)0x32 )
            {
                listResponsePck.Add( new ResponsePck( (byte)0x00, (byte)PckID, (byte)PckSubID ) );
            }
            // 캐릭터 갱신 요청 패킷 중복으로 보내서 정상패킷을 받으면 삭제하도록 하자
            if( PckSubID == (byte)0x01 )
            {
                // Sub ID 0x01 is tracked against reply sub ID 0x03, so only a 0x59/0x03 reply
                // clears it.
                listResponsePck.Add( new ResponsePck( (byte)0x00, (byte)PckID, (byte)0x03 ) );
            }
        } 
        else if( PckID == (byte)0x09 ) // STORAGE
        {
            if( PckSubID == (byte)0x1C ||
                PckSubID == (byte)0x1B )
            {
                listResponsePck.Add( new ResponsePck( (byte)0x00, (byte)PckID, (byte)PckSubID ) );
            }
        }
        else if( PckID == (byte)0x01 ) // AUTH
        {
            if( PckSubID == (byte)0x01 ||
                PckSubID == (byte)0x02 ||
                PckSubID == (byte)0x03 ||
                PckSubID == (byte)0x1E ||
                PckSubID == (byte)0x20 ||
                PckSubID == (byte)0x04 ||
                PckSubID == (byte)0x05 ||
                PckSubID == (byte)0x22 ||
                PckSubID == (byte)0x28 ||
                PckSubID == (byte)0x29 )
            {
                listResponsePck.Add( new ResponsePck( (byte)0x00, (byte)PckID, (byte)PckSubID ) );
            }
        }

    }

    public bool IsResponsePckEmpty()
    {
        // True when no reply is pending.
        return listResponsePck.Count == 0;
    }

    public bool IsRemainBlockPck()
    {
        // True if any pending entry is marked as blocking.
        foreach( ResponsePck pck in listResponsePck )
        {
            if( pck.bBlock )
                return true;
        }
        
        return false;
    }

    public void RequestPacket()
    {
        foreach( ResponsePck pck in listResponsePck )
        {
            // Only entries with a nonzero type are re-requested; every entry SendPckResponsePck
            // adds uses type 0, so those are skipped here.
            if( pck.byType != (byte)0x00 )
                Managers.Packet.sendReqPacket( pck.byType );
        }
    }

    public void CheckResponsePck( float deltaT )
    {
        foreach( ResponsePck pck in listResponsePck )
        {
            // Every entry is aged, but at most one timeout is handled per call.
            pck.fDelay += deltaT;

            if( pck.fDelay > pck.fDPT )
            {
                if( pck.byType == (byte)0x00 )
                {
					if( pck.bDPT ) // drop, reconnect
                    {
						if( !Managers.Packet.IsReConnect )
                        	Managers.Packet.reConnect();

                        // Reconnect is started only if one is not already in progress, yet the
                        // whole list is cleared in both cases.
                        listResponsePck.Clear();
                    }
					else
                    	listResponsePck.Remove( pck );

                    // Returning right after Clear or Remove ends the foreach, so the enumerator
                    // never advances over the changed list.
                    return;
                }
            }
        }
    }

    public void ResponsePckDel( byte PckID, byte PckSubID )
    {
        foreach( ResponsePck pck in listResponsePck )
        {
            // An ID-only entry matches any sub ID. Only the first match is removed, so two
            // identical pending entries need two replies.
            if( pck.bOnlyID )
            {
                if( pck.byID == PckID )
                {
                    listResponsePck.Remove( pck );
                    return;
                }
            }
            else if( pck.byID == PckID && pck.bySubID == PckSubID )
            {
                listResponsePck.Remove( pck );
                return;
            }
        }
    }

    public void PckDelayAddTime( float fDTime )
    {
        fPckDelayTime += fDTime;
    }

    public void InitDelayTime()
    {
        fPckDelayTime = 0.0f;
    }

    public int GetDisPlayDelay()
    {
        // The cast applies before the modulo, so 7.9 seconds gives 7 % 6 + 1 = 2; non-negative
        // times cycle through 1 to 6.
        return (int)fPckDelayTime % 6 + 1;
    }

    public void ResponsePckClear()
    {
        listResponsePck.Clear();
    }

}

/// <summary>
/// One expected reply: byID and bySubID to match, fDelay as elapsed time against the limit fDPT,
/// and bDPT choosing reconnect over a plain drop on timeout.
/// </summary>
public class ResponsePck
{
    public byte byType;
    public byte byID;
    public byte bySubID;

    public bool bBlock;
    public float fDelay;    
    public float fDPT;
    public bool bDPT;
    public bool bOnlyID;

    /// <summary>
    /// Defaults: 10-second limit, reconnect on timeout, exact sub ID match, not blocking.
    /// </summary>
    public ResponsePck( byte byType, byte byID, byte bySubID )
    {
        this.byType         = byType;
        this.byID           = byID;
        this.bySubID        = bySubID;
        bBlock              = false;
        fDelay              = 0.0f;
        fDPT                = 10.0f;
        bDPT                = true;
        bOnlyID             = false;
    }

    /// <summary>
    /// Used for replies matched by main ID only, with a custom limit.
    /// </summary>
    public ResponsePck( byte byType, byte byID, byte bySubID, bool bOnlyID, float fDT )
    {
        this.byType         = byType;
        this.byID           = byID;
        this.bySubID        = bySubID;
        bBlock              = false;
        fDelay              = 0.0f;
        fDPT                = fDT;
        bDPT                = true;
        this.bOnlyID        = bOnlyID;
    }

    public ResponsePck( byte byType, byte byID, byte bySubID, float fDPT )
    {
        this.byType         = byType;
        this.byID           = byID;
        this.bySubID        = bySubID;
        bBlock              = false;
        fDelay              = 0.0f;
        this.fDPT           = fDPT;
        bDPT                = true;
        bOnlyID             = false;
    }

    /// <summary>
    /// The only constructor that lets a timeout drop the entry instead of reconnecting.
    /// </summary>
    public ResponsePck( byte byType, byte byID, byte bySubID, float fDPT, bool bDPT )
    {
        this.byType         = byType;
        this.byID           = byID;
        this.bySubID        = bySubID;
        bBlock              = false;
        fDelay              = 0.0f;
        this.fDPT           = fDPT;
        this.bDPT           = bDPT;
        bOnlyID             = false;
    }
}
