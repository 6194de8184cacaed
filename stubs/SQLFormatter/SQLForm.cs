// STAND-IN: this file stands in for the SQLFormatter engine (class SQLFormatter.SQLForm), an
// outside library that no package registry serves. It holds exactly the methods that
// weldeDor.FuncLib.FlibSqlFormatter calls. Every set... method stores its value; the stored values
// start from FlibSqlFormatter.InitializeProperties. formatSQL parses the text with
// Microsoft.SqlServer.TransactSql.ScriptDom and writes it with its script generator.
//
// Settings applied: setCase (1 and 5 keywords upper, 2 keywords lower, 3 whole statement upper,
// 4 whole statement lower), setIndention (width, tabs), setLinebreakKeyword (new line before FROM,
// WHERE, GROUP BY, HAVING, ORDER BY), setLinebreakJoin (before JOIN), setLinebreakAfterComma (one
// select, insert or set item a line), setLinebreakBeforeAND (one WHERE predicate a line),
// setAlignmentKeyword (clause bodies aligned), setOneLineSQL (the whole statement on one line) and
// setInitialIndentation (spaces before every line). Every other setting is stored, not applied.
// Text the parser cannot read comes back as it went in.
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SQLFormatter
{
    public class SQLForm
    {
        private readonly Dictionary<string, object> _settings = new()
        {
            ["setAlignmentAs"] = true,
            ["setAlignmentComma"] = true,
            ["setAlignmentComment"] = true,
            ["setAlignmentConcat"] = true,
            ["setAlignmentDeclaration"] = true,
            ["setAlignmentEqual"] = true,
            ["setAlignmentKeyword"] = false,
            ["setAlignmentOperator"] = true,
            ["setAlignmentPosition"] = (true, 65),
            ["setAndOrIndention"] = false,
            ["setAutomaticIndentation"] = false,
            ["setBracketSpaces"] = "unchangedSpaceInsideBracket",
            ["setCase"] = 1,
            ["setCASEELSEIndention"] = false,
            ["setCASETHENIndention"] = false,
            ["setColor"] = true,
            ["setCommaSpaces"] = "unchangedSpaceComma",
            ["setCommentHostVariable"] = false,
            ["setdoubleIndentionMasterKeyword"] = false,
            ["setDoubleLinebreakUNION"] = true,
            ["setEqualSpaces"] = "unchangedSpaceEqual",
            ["setFormatLanguage"] = "SQL",
            ["setGraphLevel"] = false,
            ["setindentCaseBracket"] = false,
            ["setIndentInsertBracket"] = true,
            ["setIndention"] = (8, false),
            ["setIndentionConditionBracket"] = true,
            ["setIndentionSelectBracket"] = true,
            ["setIndentJoin"] = false,
            ["setIndentJoinOn"] = false,
            ["setIndentParaComment"] = true,
            ["setInitialIndentation"] = 0,
            ["setKeepEmptyLines"] = false,
            ["setLeftAlignParaComment"] = true,
            ["setLinebreakAfterAND"] = false,
            ["setlinebreakAfterCloseCaseBracket"] = false,
            ["setLineBreakAfterCloseConditionBracket"] = false,
            ["setLinebreakAfterCloseInsertBracket"] = true,
            ["setLineBreakAfterCloseSelectBracket"] = false,
            ["setLinebreakAfterComma"] = true,
            ["setLinebreakAfterConcat"] = false,
            ["setLinebreakAfterConditionBr"] = true,
            ["setlinebreakAfterOpenCaseBracket"] = true,
            ["setLinebreakAfterOpenInsertBracket"] = true,
            ["setLinebreakAfterSubSelectBr"] = true,
            ["setLinebreakBeforeAND"] = true,
            ["setLinebreakBeforeBlockComment"] = true,
            ["setlinebreakBeforeCloseCaseBracket"] = false,
            ["setLineBreakBeforeCloseConditionBracket"] = false,
            ["setLinebreakBeforeCloseInsertBracket"] = true,
            ["setLineBreakBeforeCloseSelectBracket"] = false,
            ["setLinebreakBeforeComma"] = false,
            ["setLinebreakBeforeConcat"] = true,
            ["setLineBreakBeforeConditionBracket"] = false,
            ["setLinebreakBeforeLineComment"] = false,
            ["setlinebreakBeforeOpenCaseBracket"] = false,
            ["setLinebreakBeforeOpenInsertBracket"] = true,
            ["setLineBreakBeforeSelectBracket"] = true,
            ["setLinebreakCase"] = false,
            ["setLinebreakCaseAndOr"] = true,
            ["setLinebreakCaseElse"] = true,
            ["setLinebreakCaseThen"] = true,
            ["setLinebreakCaseWhen"] = true,
            ["setLinebreakJoin"] = true,
            ["setLinebreakKeyword"] = true,
            ["setLineNumber"] = false,
            ["setLowerUpperCaseKeywords"] = "",
            ["setMoveCommaLeft"] = true,
            ["setnoFormatEnd"] = "FORMAT_ON",
            ["setnoFormatStart"] = "FORMAT_OFF",
            ["setnoFormatWanted"] = false,
            ["setNumCommas"] = 1,
            ["setNumCommasInList"] = 1,
            ["setOneLineSQL"] = false,
            ["setPageWidth"] = 9999,
            ["setPut1SpaceAfterComma"] = false,
            ["setQuoteCharacter"] = "'",
            ["setRemoveBrackets"] = false,
            ["setReplaceComment"] = false,
            ["setReplaceHostVariable"] = false,
            ["setSmallSQLWidth"] = 80,
            ["setSourceSQLLanguage"] = "Any SQL",
            ["setSpacesPerLevelDynamic"] = false,
            ["setSPindentConditionBracket"] = true,
            ["setSPindentParmBracket"] = false,
            ["setSPlinebreakAfterAND"] = true,
            ["setSPlinebreakAfterCloseConditionBracket"] = true,
            ["setSPlinebreakAfterCloseParmBracket"] = true,
            ["setSPlinebreakAfterConditionBracket"] = true,
            ["setSPlinebreakAfterParmBracket"] = false,
            ["setSPlinebreakBeforeAND"] = true,
            ["setSPlinebreakBeforeCloseConditionBracket"] = true,
            ["setSPlinebreakBeforeCloseParmBracket"] = false,
            ["setSPlinebreakBeforeConditionBracket"] = true,
            ["setSPlinebreakBeforeParmBracket"] = true,
            ["setSuppressComment"] = false,
            ["setSuppressSpace"] = true,
            ["setUseEscapeCharacter"] = true,
            ["setVariableName"] = "SQL",
            ["setVariableTypes"] = "",
        };

        private string _formattedSql = string.Empty;

        public void setAlignmentAs(bool value) => Store(value);
        public void setAlignmentComma(bool value) => Store(value);
        public void setAlignmentComment(bool value) => Store(value);
        public void setAlignmentConcat(bool value) => Store(value);
        public void setAlignmentDeclaration(bool value) => Store(value);
        public void setAlignmentEqual(bool value) => Store(value);
        public void setAlignmentKeyword(bool value) => Store(value);
        public void setAlignmentOperator(bool value) => Store(value);
        public void setAlignmentPosition(bool alignmentPosition, int width) => Store((alignmentPosition, width));
        public void setAndOrIndention(bool value) => Store(value);
        public void setAutomaticIndentation(bool value) => Store(value);
        public void setBracketSpaces(string value) => Store(value);
        public void setCase(int value) => Store(value);
        public void setCASEELSEIndention(bool value) => Store(value);
        public void setCASETHENIndention(bool value) => Store(value);
        public void setColor(bool value) => Store(value);
        public void setCommaSpaces(string value) => Store(value);
        public void setCommentHostVariable(bool value) => Store(value);
        public void setdoubleIndentionMasterKeyword(bool value) => Store(value);
        public void setDoubleLinebreakUNION(bool value) => Store(value);
        public void setEqualSpaces(string value) => Store(value);
        public void setFormatLanguage(string value) => Store(value);
        public void setGraphLevel(bool value) => Store(value);
        public void setindentCaseBracket(bool value) => Store(value);
        public void setIndentInsertBracket(bool value) => Store(value);
        public void setIndention(int width, bool tabs) => Store((width, tabs));
        public void setIndentionConditionBracket(bool value) => Store(value);
        public void setIndentionSelectBracket(bool value) => Store(value);
        public void setIndentJoin(bool value) => Store(value);
        public void setIndentJoinOn(bool value) => Store(value);
        public void setIndentParaComment(bool value) => Store(value);
        public void setInitialIndentation(int value) => Store(value);
        public void setKeepEmptyLines(bool value) => Store(value);
        public void setLeftAlignParaComment(bool value) => Store(value);
        public void setLinebreakAfterAND(bool value) => Store(value);
        public void setlinebreakAfterCloseCaseBracket(bool value) => Store(value);
        public void setLineBreakAfterCloseConditionBracket(bool value) => Store(value);
        public void setLinebreakAfterCloseInsertBracket(bool value) => Store(value);
        public void setLineBreakAfterCloseSelectBracket(bool value) => Store(value);
        public void setLinebreakAfterComma(bool value) => Store(value);
        public void setLinebreakAfterConcat(bool value) => Store(value);
        public void setLinebreakAfterConditionBr(bool value) => Store(value);
        public void setlinebreakAfterOpenCaseBracket(bool value) => Store(value);
        public void setLinebreakAfterOpenInsertBracket(bool value) => Store(value);
        public void setLinebreakAfterSubSelectBr(bool value) => Store(value);
        public void setLinebreakBeforeAND(bool value) => Store(value);
        public void setLinebreakBeforeBlockComment(bool value) => Store(value);
        public void setlinebreakBeforeCloseCaseBracket(bool value) => Store(value);
        public void setLineBreakBeforeCloseConditionBracket(bool value) => Store(value);
        public void setLinebreakBeforeCloseInsertBracket(bool value) => Store(value);
        public void setLineBreakBeforeCloseSelectBracket(bool value) => Store(value);
        public void setLinebreakBeforeComma(bool value) => Store(value);
        public void setLinebreakBeforeConcat(bool value) => Store(value);
        public void setLineBreakBeforeConditionBracket(bool value) => Store(value);
        public void setLinebreakBeforeLineComment(bool value) => Store(value);
        public void setlinebreakBeforeOpenCaseBracket(bool value) => Store(value);
        public void setLinebreakBeforeOpenInsertBracket(bool value) => Store(value);
        public void setLineBreakBeforeSelectBracket(bool value) => Store(value);
        public void setLinebreakCase(bool value) => Store(value);
        public void setLinebreakCaseAndOr(bool value) => Store(value);
        public void setLinebreakCaseElse(bool value) => Store(value);
        public void setLinebreakCaseThen(bool value) => Store(value);
        public void setLinebreakCaseWhen(bool value) => Store(value);
        public void setLinebreakJoin(bool value) => Store(value);
        public void setLinebreakKeyword(bool value) => Store(value);
        public void setLineNumber(bool value) => Store(value);
        public void setLowerUpperCaseKeywords(string value) => Store(value);
        public void setMoveCommaLeft(bool value) => Store(value);
        public void setnoFormatEnd(string value) => Store(value);
        public void setnoFormatStart(string value) => Store(value);
        public void setnoFormatWanted(bool value) => Store(value);
        public void setNumCommas(int value) => Store(value);
        public void setNumCommasInList(int value) => Store(value);
        public void setOneLineSQL(bool value) => Store(value);
        public void setPageWidth(int value) => Store(value);
        public void setPut1SpaceAfterComma(bool value) => Store(value);
        public void setQuoteCharacter(string value) => Store(value);
        public void setRemoveBrackets(bool value) => Store(value);
        public void setReplaceComment(bool value) => Store(value);
        public void setReplaceHostVariable(bool value) => Store(value);
        public void setSmallSQLWidth(int value) => Store(value);
        public void setSourceSQLLanguage(string value) => Store(value);
        public void setSpacesPerLevelDynamic(bool value) => Store(value);
        public void setSPindentConditionBracket(bool value) => Store(value);
        public void setSPindentParmBracket(bool value) => Store(value);
        public void setSPlinebreakAfterAND(bool value) => Store(value);
        public void setSPlinebreakAfterCloseConditionBracket(bool value) => Store(value);
        public void setSPlinebreakAfterCloseParmBracket(bool value) => Store(value);
        public void setSPlinebreakAfterConditionBracket(bool value) => Store(value);
        public void setSPlinebreakAfterParmBracket(bool value) => Store(value);
        public void setSPlinebreakBeforeAND(bool value) => Store(value);
        public void setSPlinebreakBeforeCloseConditionBracket(bool value) => Store(value);
        public void setSPlinebreakBeforeCloseParmBracket(bool value) => Store(value);
        public void setSPlinebreakBeforeConditionBracket(bool value) => Store(value);
        public void setSPlinebreakBeforeParmBracket(bool value) => Store(value);
        public void setSuppressComment(bool value) => Store(value);
        public void setSuppressSpace(bool value) => Store(value);
        public void setUseEscapeCharacter(bool value) => Store(value);
        public void setVariableName(string value) => Store(value);
        public void setVariableTypes(string value) => Store(value);

        public void formatSQL(string sql)
        {
            _formattedSql = sql;

            TSql160Parser parser = new TSql160Parser(true);
            TSqlFragment fragment = parser.Parse(new StringReader(sql ?? string.Empty), out IList<ParseError> errors);
            if (errors.Count > 0) return;

            int caseType = Setting<int>("setCase");
            (int width, bool tabs) = Setting<(int, bool)>("setIndention");
            bool linebreakKeyword = Setting<bool>("setLinebreakKeyword");
            bool linebreakAfterComma = Setting<bool>("setLinebreakAfterComma");

            SqlScriptGeneratorOptions options = new SqlScriptGeneratorOptions
            {
                KeywordCasing = caseType == 2 || caseType == 4 ? KeywordCasing.Lowercase : KeywordCasing.Uppercase,
                IndentationSize = width,
                IndentationMode = tabs ? IndentationMode.Tabs : IndentationMode.Spaces,
                NewLineBeforeFromClause = linebreakKeyword,
                NewLineBeforeWhereClause = linebreakKeyword,
                NewLineBeforeGroupByClause = linebreakKeyword,
                NewLineBeforeHavingClause = linebreakKeyword,
                NewLineBeforeOrderByClause = linebreakKeyword,
                NewLineBeforeJoinClause = Setting<bool>("setLinebreakJoin"),
                MultilineSelectElementsList = linebreakAfterComma,
                MultilineInsertTargetsList = linebreakAfterComma,
                MultilineInsertSourcesList = linebreakAfterComma,
                MultilineSetClauseItems = linebreakAfterComma,
                MultilineWherePredicatesList = Setting<bool>("setLinebreakBeforeAND"),
                AlignClauseBodies = Setting<bool>("setAlignmentKeyword"),
            };

            new Sql160ScriptGenerator(options).GenerateScript(fragment, out string script);

            if (caseType == 3) script = script.ToUpperInvariant();
            if (caseType == 4) script = script.ToLowerInvariant();

            if (Setting<bool>("setOneLineSQL"))
            {
                // Re-tokenized, so that only the white space between tokens is joined and text in
                // literals and comments stays as it is.
                StringBuilder oneLine = new StringBuilder();
                foreach (TSqlParserToken token in parser.GetTokenStream(new StringReader(script), out _))
                {
                    if (token.TokenType == TSqlTokenType.EndOfFile) continue;
                    if (token.TokenType != TSqlTokenType.WhiteSpace) oneLine.Append(token.Text);
                    else if (oneLine.Length > 0 && oneLine[^1] != ' ') oneLine.Append(' ');
                }
                script = oneLine.ToString();
            }

            string indentation = new string(' ', Math.Max(0, Setting<int>("setInitialIndentation")));
            _formattedSql = string.Join(Environment.NewLine,
                                        script.Trim().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)
                                              .Select(line => indentation + line));
        }

        public string getFormattedSQLinstring()
        {
            return _formattedSql;
        }

        private void Store(object value, [CallerMemberName] string setting = null)
        {
            _settings[setting] = value;
        }

        private T Setting<T>(string setting)
        {
            return (T)_settings[setting];
        }
    }
}
