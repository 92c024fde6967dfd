// 애니메이션 트랙의 궤적(트레일) 이벤트
public class TR_TRACE : TR_Base
{
}
