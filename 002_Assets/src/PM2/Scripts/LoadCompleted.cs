// ObjectLoad 로딩 완료 콜백 (res: 로드된 오브젝트 또는 ABResource, param: 꼬리표)
public delegate void LoadCompleted(object res, object param);
