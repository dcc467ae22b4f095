/// <summary>
/// Twelve members valued 0 to 11 in declaration order, so reordering renumbers them.
/// </summary>
public enum AnimalType
{
	caoshilong,
	jianlong,
	xunmenglong,
	jialong,
	niulong,
	sanjiaolong,
	leilong,
	jilong,
	bawanglong,
	qiedanlong,
	zhongtoulong,
	kaijiaolong
}
