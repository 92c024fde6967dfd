// 단말기 GPU (번들 경로가 다르다)
public enum GPUType
{
	eMali,
	eAdreno,
	ePowerVR,
	eTegra,
}
