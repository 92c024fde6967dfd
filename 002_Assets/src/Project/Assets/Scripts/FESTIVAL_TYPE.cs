// ePROTOCOL.C2W_FESTIVAL 의 Sub ID: 1~4 는 종목 (sendFestivalEventStart), 0x10~0x13 은 라이벌 패킷
public enum FESTIVAL_TYPE : byte
{
	SELEVENT_INFO = 5,
	RUN,
	END,
}
