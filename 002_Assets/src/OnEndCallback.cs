// 작업이 끝났을 때 부르는 콜백 (다운로드, 대화, 연출 종료)
public delegate void OnEndCallback();
