/// <summary>
/// 占い結果: a fortune drawn by Divinations.Execution with its text, shown by
/// LunchBoxFortuneResult.
/// </summary>
public class FortuneResult
{
	public int divination_id;
	public int contents_id;
	public string text;

	public FortuneResult( s_divinations.Record record )
	{
		divination_id = record.id;
		contents_id = record.contents_id;
		text = Divinations.GetDivinationText( record.id, record.contents_id );
	}
}
