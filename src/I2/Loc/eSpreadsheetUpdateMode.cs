/*
 * Lists the ways a spreadsheet update applies: none, replace, merge, or add.
 */
namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms
	};
}
