/*
 * Wraps one SQLFormatter.SQLForm formatting engine behind typed properties. Each setter stores the
 * value in a private field and then forwards it to the engine. Each getter reads only the field,
 * so the fields mirror what was last sent. Enum options are translated before forwarding: most go
 * through their Description text, and CaseType goes through its integer. LoadConfiguration reads
 * an XML file of Setting elements and assigns every property through its setter, which pushes the
 * values into the engine. SaveConfiguration writes the same names back from the getters, and
 * formatting is done by passing SQL to FormatSqlString and then reading GetFormattedSqlString.
 */
using weldeDor.FuncLib;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

#nullable enable
namespace weldeDor.FuncLib
{
    /// <summary>
    /// wrapper clase für den <see cref="SQLFormatter.SQLForm"/>
    /// </summary>
    public class FlibSqlFormatter
    {
        #region Params
        /// <summary>
        /// The BracketSpaces setter sends a member's Description text through EnumDescription, so
        /// OneSpaceInsideBracket reaches the engine as "oneSpaceInsideBracket". SaveConfiguration
        /// writes the member name instead. Renaming a member therefore breaks files written
        /// earlier, while changing a Description only changes what the engine receives.
        /// </summary>
        public enum BracketSpaceType
        {
            [Description("unchangedSpaceInsideBracket")]
            UnchangedSpaceInsideBracket = 0,
            [Description("oneSpaceAroundBracket")]
            OneSpaceAroundBracket = 1,
            [Description("oneSpaceInsideBracket")]
            OneSpaceInsideBracket = 2,
            [Description("oneSpaceOutsideBracket")]
            OneSpaceOutsideBracket = 3,
            [Description("noSpacesAroundBracket")]
            NoSpacesAroundBracket = 4
        }

        /// <summary>
        /// Unlike the other option enums this one has no Description attributes and starts at 1.
        /// The Case setter sends the plain number through EnumToInt, so UppercaseWholeStatement
        /// reaches setCase as 3. No member has the value 0, so default(CaseType) is unnamed;
        /// InitializeProperties starts at UppercaseForKeywords instead.
        /// </summary>
        public enum CaseType
        {
            UppercaseForKeywords = 1,
            LowercaseForKeywords = 2,
            UppercaseWholeStatement = 3,
            LowercaseWholeStatement = 4,
            UppercaseForKeywordsOnly = 5
        }

        /// <summary>
        /// Translated like BracketSpaceType: OneSpaceAfterComma goes to setCommaSpaces as
        /// "oneSpaceAfterComma", while the XML file stores "OneSpaceAfterComma". The Description
        /// and the member name differ only in the first letter, and both must be kept when editing.
        /// </summary>
        public enum CommaSpaceType
        {
            [Description("unchangedSpaceComma")]
            UnchangedSpaceComma = 0,
            [Description("noSpacesAroundComma")]
            NoSpacesAroundComma = 1,
            [Description("oneSpaceAfterComma")]
            OneSpaceAfterComma = 2,
            [Description("oneSpaceBeforeComma")]
            OneSpaceBeforeComma = 3,
            [Description("oneSpaceAroundComma")]
            OneSpaceAroundComma = 4
        }

        /// <summary>
        /// Only three members exist, numbered 0 to 2. A value outside them, for example one parsed
        /// from the text "5", has no field, so EnumDescription sends an empty string to
        /// setEqualSpaces rather than throwing.
        /// </summary>
        public enum EqualSpacesType
        {
            [Description("unchangedSpaceEqual")]
            UnchangedSpaceEqual = 0,
            [Description("noSpacesAroundEqual")]
            NoSpacesAroundEqual = 1,
            [Description("oneSpaceAroundEqual")]
            OneSpaceAroundEqual = 2
        }

        /// <summary>
        /// The Description texts here contain spaces and parentheses, unlike the member names.
        /// CSharp_StringBuilder_2 is sent as "C# StringBuilder(2)" but saved as
        /// "CSharp_StringBuilder_2". Enum.Parse on load must see the member name, so a hand-edited
        /// file has to use the underscore spelling.
        /// </summary>
        public enum FormatLanguageType
        {
            [Description("SQL")]
            SQL = 0,
            [Description("ASP StringBuilder")]
            ASP_StringBuilder = 1,
            [Description("C# StringBuilder(1)")]
            CSharp_StringBuilder_1 = 2,
            [Description("C# StringBuilder(2)")]
            CSharp_StringBuilder_2 = 3,
            [Description("Concatenated SQL")]
            Concatenated_SQL = 4,
            [Description("Java StringBuffer(1)")]
            Java_StringBuffer_1 = 5,
            [Description("Java StringBuffer(2)")]
            Java_StringBuffer_2 = 6,
            [Description("Java String(1)")]
            Java_String_1 = 7,
            [Description("Java String(2)")]
            Java_String_2 = 8,
            [Description("MSSQL String")]
            MSSQL_String = 9,
            [Description("Pascal String")]
            Pascal_String = 10,
            [Description("PHP String(1)")]
            PHP_String_1 = 11,
            [Description("PHP String(2)")]
            PHP_String_2 = 12,
            [Description("PowerBuilder")]
            PowerBuilder = 13,
            [Description("VB String(1)")]
            VB_String_1 = 14,
            [Description("VB String(2)")]
            VB_String_2 = 15,
            [Description("VB String(3)")]
            VB_String_3 = 16,
            [Description("VB String(4)")]
            VB_String_4 = 17,
            [Description("VB StringBuilder")]
            VB_StringBuilder = 18
        }

        /// <summary>
        /// Translated through the Description as well, so SQL_Server is forwarded as "SQL Server"
        /// and DB2_UDB as "DB2/UDB". Any_SQL is 0 and is the value InitializeProperties starts
        /// from.
        /// </summary>
        public enum SourceSQLLanguageType
        {
            [Description("Any SQL")]
            Any_SQL = 0,
            [Description("DB2/UDB")]
            DB2_UDB = 1,
            [Description("Oracle")]
            Oracle = 2,
            [Description("MSAccess")]
            MSAccess = 3,
            [Description("SQL Server")]
            SQL_Server = 4,
            [Description("Sybase")]
            Sybase = 5,
            [Description("MYSQL")]
            MYSQL = 6,
            [Description("PostgreSQL")]
            PostgreSQL = 7,
            [Description("Informix")]
            Informix = 8,
            [Description("Teradata")]
            Teradata = 9
        }

        #endregion
        #region Fields
        /// <summary>
        /// The one engine this wrapper owns for its whole lifetime, created with the object. Every
        /// setter, FormatSqlString and GetFormattedSqlString act on this instance. Settings
        /// therefore stay in effect across any number of format calls until a setter changes them.
        /// </summary>
        private readonly SQLFormatter.SQLForm m_SqlForm = new();

        /// <summary>
        /// Backing fields for the public properties. Only InitializeProperties and the property
        /// setters write them, and the getters return them without asking the engine. A value is
        /// thus the last one assigned, or the initial default if it was never assigned.
        /// </summary>
        private bool m_AlignmentAs;
        private bool m_AlignmentComma;
        private bool m_AlignmentComment;
        private bool m_AlignmentConcat;
        private bool m_AlignmentDeclaration;
        private bool m_AlignmentEqual;
        private bool m_AlignmentKeyword;
        private bool m_AlignmentOperator;
        private bool m_AlignmentPosition;
        /// <summary>
        /// Paired with m_AlignmentPosition: both the AlignmentPosition and the
        /// AlignmentPositionWidth setters send this width and that flag together in one
        /// setAlignmentPosition call. It starts at 65.
        /// </summary>
        private int m_AlignmentPositionWidth;
        private bool m_AndOrIndention;
        private bool m_AutomaticIndentation;
        /// <summary>
        /// Holds the enum member itself; conversion to the engine's string form happens only in the
        /// setter, so SaveConfiguration can write the member name.
        /// </summary>
        private BracketSpaceType m_BracketSpaces;
        /// <summary>
        /// Holds the CaseType member; the setter converts it with EnumToInt, so the engine receives
        /// 1 to 5, never the name.
        /// </summary>
        private CaseType m_Case;
        private bool m_CaseElseIndention;
        private bool m_CaseThenIndention;
        private bool m_Color;
        private CommaSpaceType m_CommaSpaces;
        private bool m_CommentHostVariable;
        private bool m_doubleIndentionMasterKeyword;
        private bool m_DoubleLinebreakUnion;
        private EqualSpacesType m_EqualSpaces;
        private FormatLanguageType m_FormatLanguage;
        private bool m_GraphLevel;
        private bool m_IndentCaseBracket;
        private bool m_IndentInsertBracket;
        /// <summary>
        /// Paired with m_IndentionTabs: both the IndentionWidth and the IndentionTabs setters send
        /// width and tab flag together through setIndention. It starts at 8.
        /// </summary>
        private int m_IndentionWidth;
        private bool m_IndentionTabs;
        private bool m_IndentionConditionBracket;
        private bool m_IndentionSelectBracket;
        private bool m_IndentJoin;
        private bool m_IndentJoinOn;
        private bool m_IndentParaComment;
        /// <summary>
        /// Forwarded unchanged through setInitialIndentation; the wrapper applies no range check,
        /// so zero or a negative number goes to the engine as given.
        /// </summary>
        private int m_InitialIndentation;
        private bool m_KeepEmptyLines;
        private bool m_LeftAlignParaComment;
        private bool m_LinebreakAfterAnd;

        /// <summary>
        /// Line-break flags, each forwarded on its own. Where a Before and an After variant exist
        /// for the same token, the wrapper does not reconcile them, and both can be true together.
        /// </summary>
        private bool m_LineBreakAfterCloseCaseBracket;
        private bool m_LineBreakAfterCloseConditionBracket;
        private bool m_LineBreakAfterCloseInsertBracket;
        private bool m_LineBreakAfterCloseSelectBracket;
        private bool m_LineBreakAfterComma;
        private bool m_LineBreakAfterConcat;
        private bool m_LineBreakAfterConditionBracket;
        private bool m_LineBreakAfterOpenCaseBracket;
        private bool m_LineBreakAfterOpenInsertBracket;
        private bool m_LineBreakAfterSubSelectBracket;
        private bool m_LineBreakBeforeAnd;
        private bool m_LinebreakBeforeBlockComment;
        private bool m_LineBreakBeforeCloseCaseBracket;
        private bool m_LineBreakBeforeCloseConditionBracket;
        private bool m_LineBreakBeforeCloseInsertBracket;
        private bool m_LineBreakBeforeCloseSelectBracket;
        private bool m_LineBreakBeforeComma;
        private bool m_LineBreakBeforeConcat;
        private bool m_LineBreakBeforeConditionBracket;
        private bool m_LineBreakBeforeLineComment;
        private bool m_LineBreakBeforeOpenCaseBracket;
        private bool m_LineBreakBeforeOpenInsertBracket;
        private bool m_LineBreakBeforeSelectBracket;
        private bool m_LineBreakCase;
        private bool m_LineBreakCaseAndOr;
        private bool m_LineBreakCaseElse;
        private bool m_LineBreakCaseThen;
        private bool m_LineBreakCaseWhen;
        private bool m_LineBreakJoin;
        private bool m_LineBreakKeyword;

        /// <summary>
        /// Flags and text options follow. The string fields among them are the only settings that
        /// can hold null, because their setters accept any string.
        /// </summary>
        private bool m_LineNumber;
        /// <summary>
        /// This string field has no initializer; the constructor sets it through
        /// InitializeProperties.
        /// </summary>
        private string m_LowerUpperCaseKeywords;
        private bool m_MoveCommaLeft;
        /// <summary>
        /// Starts as "FORMAT_ON"; paired with m_NoFormatStart, which starts as "FORMAT_OFF". Each
        /// is forwarded separately, and the wrapper does not check that the two differ.
        /// </summary>
        private string m_NoFormatEnd;
        private string m_NoFormatStart;
        private bool m_noFormatWanted;
        /// <summary>
        /// Starts at 1, as does m_NumCommasInList. Both are plain ints sent unchanged, with no
        /// lower or upper bound enforced here.
        /// </summary>
        private int m_NumCommas;
        private int m_NumCommasInList;
        private bool m_OneLineSQL;
        /// <summary>
        /// Starts at 9999; like every int option it is sent to setPageWidth exactly as assigned.
        /// </summary>
        private int m_PageWidth;
        private bool m_Put1SpaceAfterComma;
        /// <summary>
        /// Starts as a single apostrophe; the type is string, so more than one character can be
        /// stored.
        /// </summary>
        private string m_QuoteCharacter;

        /// <summary>
        /// More flags and options; the fields with the m_Sp prefix back the properties spelled SP_
        /// and go to the engine methods spelled setSP.
        /// </summary>
        private bool m_RemoveBrackets;
        private bool m_ReplaceComment;
        private bool m_ReplaceHostVariable;
        /// <summary>
        /// Starts at 80; sent as given through setSmallSQLWidth, with no check against m_PageWidth.
        /// </summary>
        private int m_SmallSQLWidth;
        private SourceSQLLanguageType m_SourceSQLLanguage;
        private bool m_SpacesPerLevelDynamic;
        private bool m_SpIndentConditionBracket;
        private bool m_SpIndentParmBracket;
        private bool m_SpLineBreakAfterAnd;
        private bool m_SpLineBreakAfterCloseConditionBracket;
        private bool m_SpLineBreakAfterCloseParmBracket;
        private bool m_SpLineBreakAfterConditionBracket;
        private bool m_SpLineBreakAfterParmBracket;
        private bool m_SpLineBreakBeforeAnd;
        private bool m_SpLineBreakBeforeCloseConditionBracket;
        private bool m_SpLineBreakBeforeCloseParmBracket;
        private bool m_SpLineBreakBeforeConditionBracket;
        private bool m_SpLineBreakBeforeParmBracket;
        private bool m_SuppressComment;
        private bool m_SuppressSpace;
        private bool m_UseEscapeCharacter;
        /// <summary>
        /// Starts as "SQL"; forwarded through setVariableName and saved as text without conversion.
        /// </summary>
        private string m_VariableName;
        private string m_VariableTypes;
        #endregion
        #region Constructor
        /// <summary>
        /// The constructor sets every field to the defaults of InitializeProperties, which are the
        /// engine's own starting values, so getters, SaveConfiguration and the engine agree.
        /// </summary>
        public FlibSqlFormatter()
        {
            // Runs before any setter can be called. A later AlignmentPosition or IndentionTabs
            // assignment therefore pairs with the defaults 65 and 8 rather than with zero.
            InitializeProperties();
        } 
        #endregion
        #region Properties
        /// <summary>
        /// gibt den Namen der Konfigurationsdatei an
        /// </summary>
        public string ConfigurationFile { get; private set; }

        /// <summary>
        /// Starts true; true or false is forwarded as is. SaveConfiguration writes the setting
        /// AlignmentAs as "True" or "False", which bool.Parse reads back.
        /// </summary>
        public bool AlignmentAs
        {
            get => m_AlignmentAs;
            set
            {
                m_AlignmentAs = value;
                m_SqlForm.setAlignmentAs(value);
            }
        }

        /// <summary>
        /// Starts true; the setter forwards every assignment, even one equal to the current value,
        /// so assigning again resends it to the engine.
        /// </summary>
        public bool AlignmentComma
        {
            get => m_AlignmentComma;
            set
            {
                m_AlignmentComma = value;
                m_SqlForm.setAlignmentComma(value);
            }
        }

        /// <summary>
        /// Starts true; stored and forwarded unchanged, and saved under the Setting name
        /// AlignmentComment.
        /// </summary>
        public bool AlignmentComment
        {
            get => m_AlignmentComment;
            set
            {
                m_AlignmentComment = value;
                m_SqlForm.setAlignmentComment(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setAlignmentConcat. It is independent of
        /// LineBreakAfterConcat and LineBreakBeforeConcat, which have their own setters.
        /// </summary>
        public bool AlignmentConcat
        {
            get => m_AlignmentConcat;
            set
            {
                m_AlignmentConcat = value;
                m_SqlForm.setAlignmentConcat(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged on each assignment.
        /// </summary>
        public bool AlignmentDeclaration
        {
            get => m_AlignmentDeclaration;
            set
            {
                m_AlignmentDeclaration = value;
                m_SqlForm.setAlignmentDeclaration(value);
            }
        }

        /// <summary>
        /// Starts true; stored separately from EqualSpaces, and the two are sent to the engine by
        /// different calls without being combined here.
        /// </summary>
        public bool AlignmentEqual
        {
            get => m_AlignmentEqual;
            set
            {
                m_AlignmentEqual = value;
                m_SqlForm.setAlignmentEqual(value);
            }
        }

        /// <summary>
        /// The only alignment flag that starts false in InitializeProperties; forwarded unchanged.
        /// </summary>
        public bool AlignmentKeyword
        {
            get => m_AlignmentKeyword;
            set
            {
                m_AlignmentKeyword = value;
                m_SqlForm.setAlignmentKeyword(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged and saved under AlignmentOperator.
        /// </summary>
        public bool AlignmentOperator
        {
            get => m_AlignmentOperator;
            set
            {
                m_AlignmentOperator = value;
                m_SqlForm.setAlignmentOperator(value);
            }
        }

        /// <summary>
        /// Starts true. The setter sends a pair, not a single flag, so the engine always receives
        /// this flag together with a width.
        /// </summary>
        public bool AlignmentPosition
        {
            get => m_AlignmentPosition;
            set
            {
                m_AlignmentPosition = value;
                // This reads AlignmentPositionWidth as it is at this moment, 65 until the width is
                // set; the width setter resends both values.
                m_SqlForm.setAlignmentPosition(value, AlignmentPositionWidth);
            }
        }

        /// <summary>
        /// Sends the current AlignmentPosition with the new width. LoadConfiguration sets
        /// AlignmentPosition first and this second, so the engine ends with both file values; for
        /// example, true then 40 sends (true, 65) and then (true, 40).
        /// </summary>
        public int AlignmentPositionWidth
        {
            get => m_AlignmentPositionWidth;
            set
            {
                m_AlignmentPositionWidth = value;
                m_SqlForm.setAlignmentPosition(AlignmentPosition, value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged through setAndOrIndention.
        /// </summary>
        public bool AndOrIndention
        {
            get => m_AndOrIndention;
            set
            {
                m_AndOrIndention = value;
                m_SqlForm.setAndOrIndention(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged on each assignment.
        /// </summary>
        public bool AutomaticIndentation
        {
            get => m_AutomaticIndentation;
            set
            {
                m_AutomaticIndentation = value;
                m_SqlForm.setAutomaticIndentation(value);
            }
        }

        /// <summary>
        /// The setter sends EnumDescription(value), so NoSpacesAroundBracket arrives as
        /// "noSpacesAroundBracket". An undefined number cast to this enum arrives as an empty
        /// string.
        /// </summary>
        public BracketSpaceType BracketSpaces
        {
            get => m_BracketSpaces;
            set
            {
                m_BracketSpaces = value;
                m_SqlForm.setBracketSpaces(EnumDescription(value));
            }
        }

        /// <summary>
        /// The setter sends EnumToInt(value): LowercaseForKeywords arrives as 2. A value cast from
        /// 0 or from any number outside 1 to 5 is passed through unchanged, because no lookup
        /// happens.
        /// </summary>
        public CaseType Case
        {
            get => m_Case;
            set
            {
                m_Case = value;
                m_SqlForm.setCase(EnumToInt(value));
            }
        }

        /// <summary>
        /// Starts false; forwarded through setCASEELSEIndention, independently of
        /// CaseThenIndention.
        /// </summary>
        public bool CaseElseIndention
        {
            get => m_CaseElseIndention;
            set
            {
                m_CaseElseIndention = value;
                m_SqlForm.setCASEELSEIndention(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded through setCASETHENIndention, independently of
        /// CaseElseIndention.
        /// </summary>
        public bool CaseThenIndention
        {
            get => m_CaseThenIndention;
            set
            {
                m_CaseThenIndention = value;
                m_SqlForm.setCASETHENIndention(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged and saved under the Setting name Color.
        /// </summary>
        public bool Color
        {
            get => m_Color;
            set
            {
                m_Color = value;
                m_SqlForm.setColor(value);
            }
        }

        /// <summary>
        /// Sent as the Description text, so UnchangedSpaceComma, the start value, arrives as
        /// "unchangedSpaceComma". It is stored apart from Put1SpaceAfterComma, and both are
        /// forwarded without being reconciled.
        /// </summary>
        public CommaSpaceType CommaSpaces
        {
            get => m_CommaSpaces;
            set
            {
                m_CommaSpaces = value;
                m_SqlForm.setCommaSpaces(EnumDescription(value));
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged. It is not linked here to ReplaceHostVariable, which
        /// has its own field and setter.
        /// </summary>
        public bool CommentHostVariable
        {
            get => m_CommentHostVariable;
            set
            {
                m_CommentHostVariable = value;
                m_SqlForm.setCommentHostVariable(value);
            }
        }

        /// <summary>
        /// The getter returns m_doubleIndentionMasterKeyword, the one backing field spelled with a
        /// lowercase d. It starts false.
        /// </summary>
        public bool DoubleIndentionMasterKeyword
        {
            get => m_doubleIndentionMasterKeyword;
            set
            {
                m_doubleIndentionMasterKeyword = value;
                m_SqlForm.setdoubleIndentionMasterKeyword(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setDoubleLinebreakUNION.
        /// </summary>
        public bool DoubleLinebreakUnion
        {
            get => m_DoubleLinebreakUnion;
            set
            {
                m_DoubleLinebreakUnion = value;
                m_SqlForm.setDoubleLinebreakUNION(value);
            }
        }

        /// <summary>
        /// Sent as the Description text; OneSpaceAroundEqual arrives as "oneSpaceAroundEqual".
        /// </summary>
        public EqualSpacesType EqualSpaces
        {
            get => m_EqualSpaces;
            set
            {
                m_EqualSpaces = value;
                m_SqlForm.setEqualSpaces(EnumDescription(value));
            }
        }

        /// <summary>
        /// Sent as the Description text, so the start value SQL arrives as "SQL" and
        /// VB_StringBuilder arrives as "VB StringBuilder".
        /// </summary>
        public FormatLanguageType FormatLanguage
        {
            get => m_FormatLanguage;
            set
            {
                m_FormatLanguage = value;
                m_SqlForm.setFormatLanguage(EnumDescription(value));
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged.
        /// </summary>
        public bool GraphLevel
        {
            get => m_GraphLevel;
            set
            {
                m_GraphLevel = value;
                m_SqlForm.setGraphLevel(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded through setindentCaseBracket.
        /// </summary>
        public bool IndentCaseBracket
        {
            get => m_IndentCaseBracket;
            set
            {
                m_IndentCaseBracket = value;
                m_SqlForm.setindentCaseBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setIndentInsertBracket.
        /// </summary>
        public bool IndentInsertBracket
        {
            get => m_IndentInsertBracket;
            set
            {
                m_IndentInsertBracket = value;
                m_SqlForm.setIndentInsertBracket(value);
            }
        }

        /// <summary>
        /// Sends the new width together with the current IndentionTabs, so assigning 4 while tabs
        /// are off sends (4, false). LoadConfiguration assigns this before IndentionTabs, and the
        /// second call then resends the loaded width.
        /// </summary>
        public int IndentionWidth
        {
            get => m_IndentionWidth;
            set
            {
                m_IndentionWidth = value;
                m_SqlForm.setIndention(value, IndentionTabs);
            }
        }

        public bool IndentionTabs
        {
            get => m_IndentionTabs;
            set
            {
                m_IndentionTabs = value;
                // This reads IndentionWidth as currently stored, which is 8 before it has been
                // assigned.
                m_SqlForm.setIndention(IndentionWidth, value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged. It is separate from SP_IndentConditionBracket, which
        /// goes to a different engine method.
        /// </summary>
        public bool IndentionConditionBracket
        {
            get => m_IndentionConditionBracket;
            set
            {
                m_IndentionConditionBracket = value;
                m_SqlForm.setIndentionConditionBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setIndentionSelectBracket.
        /// </summary>
        public bool IndentionSelectBracket
        {
            get => m_IndentionSelectBracket;
            set
            {
                m_IndentionSelectBracket = value;
                m_SqlForm.setIndentionSelectBracket(value);
            }
        }

        /// <summary>
        /// Starts false, like IndentJoinOn. Each is forwarded on its own, so IndentJoinOn can be
        /// true while this is false.
        /// </summary>
        public bool IndentJoin
        {
            get => m_IndentJoin;
            set
            {
                m_IndentJoin = value;
                m_SqlForm.setIndentJoin(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged through setIndentJoinOn.
        /// </summary>
        public bool IndentJoinOn
        {
            get => m_IndentJoinOn;
            set
            {
                m_IndentJoinOn = value;
                m_SqlForm.setIndentJoinOn(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged. It is separate from LeftAlignParaComment, which also
        /// starts true.
        /// </summary>
        public bool IndentParaComment
        {
            get => m_IndentParaComment;
            set
            {
                m_IndentParaComment = value;
                m_SqlForm.setIndentParaComment(value);
            }
        }

        /// <summary>
        /// Starts at 0. Any int, including a negative one, is stored and forwarded as given; on
        /// load the text must parse as an Int32.
        /// </summary>
        public int InitialIndentation
        {
            get => m_InitialIndentation;
            set
            {
                m_InitialIndentation = value;
                m_SqlForm.setInitialIndentation(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged through setKeepEmptyLines.
        /// </summary>
        public bool KeepEmptyLines
        {
            get => m_KeepEmptyLines;
            set
            {
                m_KeepEmptyLines = value;
                m_SqlForm.setKeepEmptyLines(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged on each assignment.
        /// </summary>
        public bool LeftAlignParaComment
        {
            get => m_LeftAlignParaComment;
            set
            {
                m_LeftAlignParaComment = value;
                m_SqlForm.setLeftAlignParaComment(value);
            }
        }

        /// <summary>
        /// Starts false, while LineBreakBeforeAnd starts true. Both can be set true at once,
        /// because nothing here makes them exclusive.
        /// </summary>
        public bool LinebreakAfterAnd
        {
            get => m_LinebreakAfterAnd;
            set
            {
                m_LinebreakAfterAnd = value;
                m_SqlForm.setLinebreakAfterAND(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded through setlinebreakAfterCloseCaseBracket.
        /// </summary>
        public bool LineBreakAfterCloseCaseBracket
        {
            get => m_LineBreakAfterCloseCaseBracket;
            set
            {
                m_LineBreakAfterCloseCaseBracket = value;
                m_SqlForm.setlinebreakAfterCloseCaseBracket(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged. It is independent of the SP_ variant of the same
        /// name.
        /// </summary>
        public bool LineBreakAfterCloseConditionBracket
        {
            get => m_LineBreakAfterCloseConditionBracket;
            set
            {
                m_LineBreakAfterCloseConditionBracket = value;
                m_SqlForm.setLineBreakAfterCloseConditionBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setLinebreakAfterCloseInsertBracket.
        /// </summary>
        public bool LineBreakAfterCloseInsertBracket
        {
            get => m_LineBreakAfterCloseInsertBracket;
            set
            {
                m_LineBreakAfterCloseInsertBracket = value;
                m_SqlForm.setLinebreakAfterCloseInsertBracket(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged on each assignment.
        /// </summary>
        public bool LineBreakAfterCloseSelectBracket
        {
            get => m_LineBreakAfterCloseSelectBracket;
            set
            {
                m_LineBreakAfterCloseSelectBracket = value;
                m_SqlForm.setLineBreakAfterCloseSelectBracket(value);
            }
        }

        /// <summary>
        /// Starts true, while LineBreakBeforeComma starts false. The two are sent separately and
        /// not reconciled.
        /// </summary>
        public bool LineBreakAfterComma
        {
            get => m_LineBreakAfterComma;
            set
            {
                m_LineBreakAfterComma = value;
                m_SqlForm.setLinebreakAfterComma(value);
            }
        }

        /// <summary>
        /// Starts false, while LineBreakBeforeConcat starts true; each goes to its own engine
        /// method.
        /// </summary>
        public bool LineBreakAfterConcat
        {
            get => m_LineBreakAfterConcat;
            set
            {
                m_LineBreakAfterConcat = value;
                m_SqlForm.setLinebreakAfterConcat(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setLinebreakAfterConditionBr.
        /// </summary>
        public bool LineBreakAfterConditionBracket
        {
            get => m_LineBreakAfterConditionBracket;
            set
            {
                m_LineBreakAfterConditionBracket = value;
                m_SqlForm.setLinebreakAfterConditionBr(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setlinebreakAfterOpenCaseBracket.
        /// </summary>
        public bool LineBreakAfterOpenCaseBracket
        {
            get => m_LineBreakAfterOpenCaseBracket;
            set
            {
                m_LineBreakAfterOpenCaseBracket = value;
                m_SqlForm.setlinebreakAfterOpenCaseBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setLinebreakAfterOpenInsertBracket.
        /// </summary>
        public bool LineBreakAfterOpenInsertBracket
        {
            get => m_LineBreakAfterOpenInsertBracket;
            set
            {
                m_LineBreakAfterOpenInsertBracket = value;
                m_SqlForm.setLinebreakAfterOpenInsertBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setLinebreakAfterSubSelectBr.
        /// </summary>
        public bool LineBreakAfterSubSelectBracket
        {
            get => m_LineBreakAfterSubSelectBracket;
            set
            {
                m_LineBreakAfterSubSelectBracket = value;
                m_SqlForm.setLinebreakAfterSubSelectBr(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setLinebreakBeforeAND, independent of LinebreakAfterAnd.
        /// </summary>
        public bool LineBreakBeforeAnd
        {
            get => m_LineBreakBeforeAnd;
            set
            {
                m_LineBreakBeforeAnd = value;
                m_SqlForm.setLinebreakBeforeAND(value);
            }
        }

        /// <summary>
        /// Starts true, whereas LineBreakBeforeLineComment starts false; each is forwarded on its
        /// own.
        /// </summary>
        public bool LinebreakBeforeBlockComment
        {
            get => m_LinebreakBeforeBlockComment;
            set
            {
                m_LinebreakBeforeBlockComment = value;
                m_SqlForm.setLinebreakBeforeBlockComment(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded through setlinebreakBeforeCloseCaseBracket.
        /// </summary>
        public bool LineBreakBeforeCloseCaseBracket
        {
            get => m_LineBreakBeforeCloseCaseBracket;
            set
            {
                m_LineBreakBeforeCloseCaseBracket = value;
                m_SqlForm.setlinebreakBeforeCloseCaseBracket(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged. The SP_ property of the same name uses a separate
        /// field and engine method.
        /// </summary>
        public bool LineBreakBeforeCloseConditionBracket
        {
            get => m_LineBreakBeforeCloseConditionBracket;
            set
            {
                m_LineBreakBeforeCloseConditionBracket = value;
                m_SqlForm.setLineBreakBeforeCloseConditionBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged on each assignment.
        /// </summary>
        public bool LineBreakBeforeCloseInsertBracket
        {
            get => m_LineBreakBeforeCloseInsertBracket;
            set
            {
                m_LineBreakBeforeCloseInsertBracket = value;
                m_SqlForm.setLinebreakBeforeCloseInsertBracket(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged through setLineBreakBeforeCloseSelectBracket.
        /// </summary>
        public bool LineBreakBeforeCloseSelectBracket
        {
            get => m_LineBreakBeforeCloseSelectBracket;
            set
            {
                m_LineBreakBeforeCloseSelectBracket = value;
                m_SqlForm.setLineBreakBeforeCloseSelectBracket(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded through setLinebreakBeforeComma, with no check against
        /// LineBreakAfterComma.
        /// </summary>
        public bool LineBreakBeforeComma
        {
            get => m_LineBreakBeforeComma;
            set
            {
                m_LineBreakBeforeComma = value;
                m_SqlForm.setLinebreakBeforeComma(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setLinebreakBeforeConcat.
        /// </summary>
        public bool LineBreakBeforeConcat
        {
            get => m_LineBreakBeforeConcat;
            set
            {
                m_LineBreakBeforeConcat = value;
                m_SqlForm.setLinebreakBeforeConcat(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged on each assignment.
        /// </summary>
        public bool LineBreakBeforeConditionBracket
        {
            get => m_LineBreakBeforeConditionBracket;
            set
            {
                m_LineBreakBeforeConditionBracket = value;
                m_SqlForm.setLineBreakBeforeConditionBracket(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded through setLinebreakBeforeLineComment.
        /// </summary>
        public bool LineBreakBeforeLineComment
        {
            get => m_LineBreakBeforeLineComment;
            set
            {
                m_LineBreakBeforeLineComment = value;
                m_SqlForm.setLinebreakBeforeLineComment(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded through setlinebreakBeforeOpenCaseBracket.
        /// </summary>
        public bool LineBreakBeforeOpenCaseBracket
        {
            get => m_LineBreakBeforeOpenCaseBracket;
            set
            {
                m_LineBreakBeforeOpenCaseBracket = value;
                m_SqlForm.setlinebreakBeforeOpenCaseBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged.
        /// </summary>
        public bool LineBreakBeforeOpenInsertBracket
        {
            get => m_LineBreakBeforeOpenInsertBracket;
            set
            {
                m_LineBreakBeforeOpenInsertBracket = value;
                m_SqlForm.setLinebreakBeforeOpenInsertBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setLineBreakBeforeSelectBracket.
        /// </summary>
        public bool LineBreakBeforeSelectBracket
        {
            get => m_LineBreakBeforeSelectBracket;
            set
            {
                m_LineBreakBeforeSelectBracket = value;
                m_SqlForm.setLineBreakBeforeSelectBracket(value);
            }
        }

        /// <summary>
        /// Starts false, while the related LineBreakCaseWhen, LineBreakCaseThen, LineBreakCaseElse
        /// and LineBreakCaseAndOr all start true. Each is sent separately.
        /// </summary>
        public bool LineBreakCase
        {
            get => m_LineBreakCase;
            set
            {
                m_LineBreakCase = value;
                m_SqlForm.setLinebreakCase(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setLinebreakCaseAndOr.
        /// </summary>
        public bool LineBreakCaseAndOr
        {
            get => m_LineBreakCaseAndOr;
            set
            {
                m_LineBreakCaseAndOr = value;
                m_SqlForm.setLinebreakCaseAndOr(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged on each assignment.
        /// </summary>
        public bool LineBreakCaseElse
        {
            get => m_LineBreakCaseElse;
            set
            {
                m_LineBreakCaseElse = value;
                m_SqlForm.setLinebreakCaseElse(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setLinebreakCaseThen.
        /// </summary>
        public bool LineBreakCaseThen
        {
            get => m_LineBreakCaseThen;
            set
            {
                m_LineBreakCaseThen = value;
                m_SqlForm.setLinebreakCaseThen(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setLinebreakCaseWhen.
        /// </summary>
        public bool LineBreakCaseWhen
        {
            get => m_LineBreakCaseWhen;
            set
            {
                m_LineBreakCaseWhen = value;
                m_SqlForm.setLinebreakCaseWhen(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged, separately from IndentJoin and IndentJoinOn.
        /// </summary>
        public bool LineBreakJoin
        {
            get => m_LineBreakJoin;
            set
            {
                m_LineBreakJoin = value;
                m_SqlForm.setLinebreakJoin(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setLinebreakKeyword.
        /// </summary>
        public bool LineBreakKeyword
        {
            get => m_LineBreakKeyword;
            set
            {
                m_LineBreakKeyword = value;
                m_SqlForm.setLinebreakKeyword(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged and saved under the Setting name LineNumber.
        /// </summary>
        public bool LineNumber
        {
            get => m_LineNumber;
            set
            {
                m_LineNumber = value;
                m_SqlForm.setLineNumber(value);
            }
        }

        /// <summary>
        /// SaveConfiguration calls ToString on this, so it throws when the value is set to null.
        /// </summary>
        public string LowerUpperCaseKeywords
        {
            // Returns the stored string, which starts as string.Empty and becomes whatever the
            // last assignment gave, null included.
            get => m_LowerUpperCaseKeywords;
            set
            {
                m_LowerUpperCaseKeywords = value;
                m_SqlForm.setLowerUpperCaseKeywords(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setMoveCommaLeft.
        /// </summary>
        public bool MoveCommaLeft
        {
            get => m_MoveCommaLeft;
            set
            {
                m_MoveCommaLeft = value;
                m_SqlForm.setMoveCommaLeft(value);
            }
        }

        /// <summary>
        /// SaveConfiguration calls ToString on this, so it must not be set to null before saving.
        /// </summary>
        public string NoFormatEnd
        {
            // Returns the stored marker text, "FORMAT_ON" until it is assigned.
            get => m_NoFormatEnd;
            set
            {
                m_NoFormatEnd = value;
                m_SqlForm.setnoFormatEnd(value);
            }
        }

        /// <summary>
        /// SaveConfiguration calls ToString on this, so it must not be set to null before saving.
        /// </summary>
        public string NoFormatStart
        {
            // Returns the stored marker text, "FORMAT_OFF" until it is assigned.
            get => m_NoFormatStart;
            set
            {
                m_NoFormatStart = value;
                m_SqlForm.setnoFormatStart(value);
            }
        }

        /// <summary>
        /// The getter reads m_noFormatWanted, lowercase n. It starts false and is sent unchanged;
        /// the marker strings are sent by their own setters whether this is true or false.
        /// </summary>
        public bool NoFormatWanted
        {
            get => m_noFormatWanted;
            set
            {
                m_noFormatWanted = value;
                m_SqlForm.setnoFormatWanted(value);
            }
        }

        /// <summary>
        /// Starts at 1; any int goes unchanged to setNumCommas. On load, text such as "two" makes
        /// int.Parse throw before the setter runs.
        /// </summary>
        public int NumCommas
        {
            get => m_NumCommas;
            set
            {
                m_NumCommas = value;
                m_SqlForm.setNumCommas(value);
            }
        }

        /// <summary>
        /// Starts at 1; forwarded unchanged, independently of NumCommas.
        /// </summary>
        public int NumCommasInList
        {
            get => m_NumCommasInList;
            set
            {
                m_NumCommasInList = value;
                m_SqlForm.setNumCommasInList(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged on each assignment.
        /// </summary>
        public bool OneLineSQL
        {
            get => m_OneLineSQL;
            set
            {
                m_OneLineSQL = value;
                m_SqlForm.setOneLineSQL(value);
            }
        }

        /// <summary>
        /// Starts at 9999 and is sent unchanged. The wrapper does not compare it with SmallSQLWidth
        /// or AlignmentPositionWidth.
        /// </summary>
        public int PageWidth
        {
            get => m_PageWidth;
            set
            {
                m_PageWidth = value;
                m_SqlForm.setPageWidth(value);
            }
        }

        /// <summary>
        /// Starts false; stored apart from CommaSpaces, and both reach the engine through different
        /// calls.
        /// </summary>
        public bool Put1SpaceAfterComma
        {
            get => m_Put1SpaceAfterComma;
            set
            {
                m_Put1SpaceAfterComma = value;
                m_SqlForm.setPut1SpaceAfterComma(value);
            }
        }

        /// <summary>
        /// This is sent to the engine as a string, not a char, so a multi-character value is passed
        /// through unchanged. Saving calls ToString on it, so it must not be null.
        /// </summary>
        public string QuoteCharacter
        {
            // Returns the stored quote text, a single apostrophe until it is assigned.
            get => m_QuoteCharacter;
            set
            {
                m_QuoteCharacter = value;
                m_SqlForm.setQuoteCharacter(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged through setRemoveBrackets.
        /// </summary>
        public bool RemoveBrackets
        {
            get => m_RemoveBrackets;
            set
            {
                m_RemoveBrackets = value;
                m_SqlForm.setRemoveBrackets(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged. It is independent of SuppressComment.
        /// </summary>
        public bool ReplaceComment
        {
            get => m_ReplaceComment;
            set
            {
                m_ReplaceComment = value;
                m_SqlForm.setReplaceComment(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged through setReplaceHostVariable.
        /// </summary>
        public bool ReplaceHostVariable
        {
            get => m_ReplaceHostVariable;
            set
            {
                m_ReplaceHostVariable = value;
                m_SqlForm.setReplaceHostVariable(value);
            }
        }

        /// <summary>
        /// Starts at 80; any int is forwarded as given, and on load it must be Int32 text.
        /// </summary>
        public int SmallSQLWidth
        {
            get => m_SmallSQLWidth;
            set
            {
                m_SmallSQLWidth = value;
                m_SqlForm.setSmallSQLWidth(value);
            }
        }

        /// <summary>
        /// Sent as the Description text, so PostgreSQL arrives as "PostgreSQL" and MSAccess as
        /// "MSAccess"; the file stores the member name.
        /// </summary>
        public SourceSQLLanguageType SourceSQLLanguage
        {
            get => m_SourceSQLLanguage;
            set
            {
                m_SourceSQLLanguage = value;
                m_SqlForm.setSourceSQLLanguage(EnumDescription(value));
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged through setSpacesPerLevelDynamic.
        /// </summary>
        public bool SpacesPerLevelDynamic
        {
            get => m_SpacesPerLevelDynamic;
            set
            {
                m_SpacesPerLevelDynamic = value;
                m_SqlForm.setSpacesPerLevelDynamic(value);
            }
        }

        /// <summary>
        /// Starts true; it uses field m_SpIndentConditionBracket and engine method
        /// setSPindentConditionBracket, which are separate from IndentionConditionBracket.
        /// </summary>
        public bool SP_IndentConditionBracket
        {
            get => m_SpIndentConditionBracket;
            set
            {
                m_SpIndentConditionBracket = value;
                m_SqlForm.setSPindentConditionBracket(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded through setSPindentParmBracket.
        /// </summary>
        public bool SP_IndentParmBracket
        {
            get => m_SpIndentParmBracket;
            set
            {
                m_SpIndentParmBracket = value;
                m_SqlForm.setSPindentParmBracket(value);
            }
        }

        /// <summary>
        /// Starts true, as does SP_LineBreakBeforeAnd. Both are sent, and nothing here stops both
        /// being true.
        /// </summary>
        public bool SP_LineBreakAfterAnd
        {
            get => m_SpLineBreakAfterAnd;
            set
            {
                m_SpLineBreakAfterAnd = value;
                m_SqlForm.setSPlinebreakAfterAND(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setSPlinebreakAfterCloseConditionBracket.
        /// </summary>
        public bool SP_LineBreakAfterCloseConditionBracket
        {
            get => m_SpLineBreakAfterCloseConditionBracket;
            set
            {
                m_SpLineBreakAfterCloseConditionBracket = value;
                m_SqlForm.setSPlinebreakAfterCloseConditionBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setSPlinebreakAfterCloseParmBracket.
        /// </summary>
        public bool SP_LineBreakAfterCloseParmBracket
        {
            get => m_SpLineBreakAfterCloseParmBracket;
            set
            {
                m_SpLineBreakAfterCloseParmBracket = value;
                m_SqlForm.setSPlinebreakAfterCloseParmBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged on each assignment.
        /// </summary>
        public bool SP_LineBreakAfterConditionBracket
        {
            get => m_SpLineBreakAfterConditionBracket;
            set
            {
                m_SpLineBreakAfterConditionBracket = value;
                m_SqlForm.setSPlinebreakAfterConditionBracket(value);
            }
        }

        /// <summary>
        /// Starts false, while SP_LineBreakBeforeParmBracket starts true; each is sent separately.
        /// </summary>
        public bool SP_LineBreakAfterParmBracket
        {
            get => m_SpLineBreakAfterParmBracket;
            set
            {
                m_SpLineBreakAfterParmBracket = value;
                m_SqlForm.setSPlinebreakAfterParmBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setSPlinebreakBeforeAND.
        /// </summary>
        public bool SP_LineBreakBeforeAnd
        {
            get => m_SpLineBreakBeforeAnd;
            set
            {
                m_SpLineBreakBeforeAnd = value;
                m_SqlForm.setSPlinebreakBeforeAND(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged.
        /// </summary>
        public bool SP_LineBreakBeforeCloseConditionBracket
        {
            get => m_SpLineBreakBeforeCloseConditionBracket;
            set
            {
                m_SpLineBreakBeforeCloseConditionBracket = value;
                m_SqlForm.setSPlinebreakBeforeCloseConditionBracket(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded through setSPlinebreakBeforeCloseParmBracket.
        /// </summary>
        public bool SP_LineBreakBeforeCloseParmBracket
        {
            get => m_SpLineBreakBeforeCloseParmBracket;
            set
            {
                m_SpLineBreakBeforeCloseParmBracket = value;
                m_SqlForm.setSPlinebreakBeforeCloseParmBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded through setSPlinebreakBeforeConditionBracket.
        /// </summary>
        public bool SP_LineBreakBeforeConditionBracket
        {
            get => m_SpLineBreakBeforeConditionBracket;
            set
            {
                m_SpLineBreakBeforeConditionBracket = value;
                m_SqlForm.setSPlinebreakBeforeConditionBracket(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged on each assignment.
        /// </summary>
        public bool SP_LineBreakBeforeParmBracket
        {
            get => m_SpLineBreakBeforeParmBracket;
            set
            {
                m_SpLineBreakBeforeParmBracket = value;
                m_SqlForm.setSPlinebreakBeforeParmBracket(value);
            }
        }

        /// <summary>
        /// Starts false; forwarded unchanged through setSuppressComment.
        /// </summary>
        public bool SuppressComment
        {
            get => m_SuppressComment;
            set
            {
                m_SuppressComment = value;
                m_SqlForm.setSuppressComment(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged through setSuppressSpace.
        /// </summary>
        public bool SuppressSpace
        {
            get => m_SuppressSpace;
            set
            {
                m_SuppressSpace = value;
                m_SqlForm.setSuppressSpace(value);
            }
        }

        /// <summary>
        /// Starts true; forwarded unchanged and saved under UseEscapeCharacter.
        /// </summary>
        public bool UseEscapeCharacter
        {
            get => m_UseEscapeCharacter;
            set
            {
                m_UseEscapeCharacter = value;
                m_SqlForm.setUseEscapeCharacter(value);
            }
        }

        /// <summary>
        /// SaveConfiguration calls ToString on this, so it must not be set to null before saving.
        /// </summary>
        public string VariableName
        {
            // Returns the stored name, "SQL" until it is assigned.
            get => m_VariableName;
            set
            {
                m_VariableName = value;
                m_SqlForm.setVariableName(value);
            }
        }

        /// <summary>
        /// SaveConfiguration calls ToString on this, so it must not be set to null before saving.
        /// </summary>
        public string VariableTypes
        {
            // Returns the stored text, string.Empty until it is assigned.
            get => m_VariableTypes;
            set
            {
                m_VariableTypes = value;
                m_SqlForm.setVariableTypes(value);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// This writes the backing fields directly and bypasses the setters. The engine starts from
        /// the same values, so nothing needs to be sent to it here.
        /// </summary>
        private void InitializeProperties()
        {
            // Assignments follow the order of the field declarations. A field left out here keeps
            // the CLR default of false, 0, null or the enum's 0 member, so each new field needs a
            // line here.
            m_AlignmentAs = true;
            m_AlignmentComma = true;
            m_AlignmentComment = true;
            m_AlignmentConcat = true;
            m_AlignmentDeclaration = true;
            m_AlignmentEqual = true;
            m_AlignmentKeyword = false;
            m_AlignmentOperator = true;
            m_AlignmentPosition = true;
            // This and 8 for m_IndentionWidth are the partners that the AlignmentPosition and
            // IndentionTabs setters read if their paired property has not been assigned yet.
            m_AlignmentPositionWidth = 65;
            m_AndOrIndention = false;
            m_AutomaticIndentation = false;
            m_BracketSpaces = BracketSpaceType.UnchangedSpaceInsideBracket;
            // Set explicitly because CaseType has no member with value 0, so leaving it out would
            // leave an unnamed value.
            m_Case = CaseType.UppercaseForKeywords;
            m_CaseElseIndention = false;
            m_CaseThenIndention = false;
            m_Color = true;
            m_CommaSpaces = CommaSpaceType.UnchangedSpaceComma;
            m_CommentHostVariable = false;
            m_doubleIndentionMasterKeyword = false;
            m_DoubleLinebreakUnion = true;
            m_EqualSpaces = EqualSpacesType.UnchangedSpaceEqual;
            m_FormatLanguage = FormatLanguageType.SQL;
            m_GraphLevel = false;
            m_IndentCaseBracket = false;
            m_IndentInsertBracket = true;
            m_IndentionWidth = 8;
            m_IndentionTabs = false;
            m_IndentionConditionBracket = true;
            m_IndentionSelectBracket = true;
            m_IndentJoin = false;
            m_IndentJoinOn = false;
            m_IndentParaComment = true;
            m_InitialIndentation = 0;
            m_KeepEmptyLines = false;
            m_LeftAlignParaComment = true;
            m_LinebreakAfterAnd = false;
            m_LineBreakAfterCloseCaseBracket = false;
            m_LineBreakAfterCloseConditionBracket = false;
            m_LineBreakAfterCloseInsertBracket = true;
            m_LineBreakAfterCloseSelectBracket = false;
            m_LineBreakAfterComma = true;
            m_LineBreakAfterConcat = false;
            m_LineBreakAfterConditionBracket = true;
            m_LineBreakAfterOpenCaseBracket = true;
            m_LineBreakAfterOpenInsertBracket = true;
            m_LineBreakAfterSubSelectBracket = true;
            m_LineBreakBeforeAnd = true;
            m_LinebreakBeforeBlockComment = true;
            m_LineBreakBeforeCloseCaseBracket = false;
            m_LineBreakBeforeCloseConditionBracket = false;
            m_LineBreakBeforeCloseInsertBracket = true;
            m_LineBreakBeforeCloseSelectBracket = false;
            m_LineBreakBeforeComma = false;
            m_LineBreakBeforeConcat = true;
            m_LineBreakBeforeConditionBracket = false;
            m_LineBreakBeforeLineComment = false;
            m_LineBreakBeforeOpenCaseBracket = false;
            m_LineBreakBeforeOpenInsertBracket = true;
            m_LineBreakBeforeSelectBracket = true;
            m_LineBreakCase = false;
            m_LineBreakCaseAndOr = true;
            m_LineBreakCaseElse = true;
            m_LineBreakCaseThen = true;
            m_LineBreakCaseWhen = true;
            m_LineBreakJoin = true;
            m_LineBreakKeyword = true;
            m_LineNumber = false;
            // Strings get non-null starting values here, which lets SaveConfiguration call
            // ToString on them when no caller has changed them.
            m_LowerUpperCaseKeywords=string.Empty;
            m_MoveCommaLeft = true;
            m_NoFormatEnd = "FORMAT_ON";
            m_NoFormatStart = "FORMAT_OFF";
            m_noFormatWanted = false;
            m_NumCommas = 1;
            m_NumCommasInList = 1;
            m_OneLineSQL = false;
            m_PageWidth = 9999;
            m_Put1SpaceAfterComma = false;
            m_QuoteCharacter = "'";
            m_RemoveBrackets = false;
            m_ReplaceComment = false;
            m_ReplaceHostVariable = false;
            m_SmallSQLWidth = 80;
            m_SourceSQLLanguage = SourceSQLLanguageType.Any_SQL;
            m_SpacesPerLevelDynamic = false;
            m_SpIndentConditionBracket = true;
            m_SpIndentParmBracket = false;
            m_SpLineBreakAfterAnd = true;
            m_SpLineBreakAfterCloseConditionBracket = true;
            m_SpLineBreakAfterCloseParmBracket = true;
            m_SpLineBreakAfterConditionBracket = true;
            m_SpLineBreakAfterParmBracket = false;
            m_SpLineBreakBeforeAnd = true;
            m_SpLineBreakBeforeCloseConditionBracket = true;
            m_SpLineBreakBeforeCloseParmBracket = false;
            m_SpLineBreakBeforeConditionBracket = true;
            m_SpLineBreakBeforeParmBracket = true;
            m_SuppressComment = false;
            m_SuppressSpace = true;
            m_UseEscapeCharacter = true;
            m_VariableName = "SQL";
            m_VariableTypes=string.Empty;
        }

        /// <summary>
        /// Only hands the text to the engine; the wrapper keeps no copy. The formatted result must
        /// be read afterwards with GetFormattedSqlString, and it reflects whatever settings were in
        /// effect at this call.
        /// </summary>
        public void FormatSqlString(string UnformattedSQLString)
        {
            m_SqlForm.formatSQL(UnformattedSQLString);
        }

        /// <summary>
        /// Turns an enum member into the string the engine expects: the text of its
        /// DescriptionAttribute if it has one, otherwise its member name. For example,
        /// BracketSpaceType.OneSpaceAroundBracket becomes "oneSpaceAroundBracket".
        /// </summary>
        private static string EnumDescription(Enum value)
        {
            // Looks up the public static field that carries the member's name. For a value that is
            // no named member, ToString yields digits such as "9", and no field has that name.
            System.Reflection.FieldInfo? fi = value.GetType().GetField(value.ToString());

            if (fi is null)
            {
                // This empty result is what the enum setters forward for an undefined value, so
                // they never throw on it.
                return string.Empty;
            }
            else
            {
                // Reads only attributes declared on the field itself (inherit is false). When
                // several exist, the first one returned is used.
                DescriptionAttribute[]? attributes = ((DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false));
                // Falls back to the member name when there is no Description, so an enum without
                // attributes would send names such as "UppercaseForKeywords".
                return (attributes.Length > 0)
                    ? attributes[0].Description
                    : value.ToString();
            }
        }

        /// <summary>
        /// Unboxes the enum to its underlying int. This works because CaseType uses int storage:
        /// CaseType.LowercaseWholeStatement returns 4. A boxed value whose type is neither int nor
        /// an int-based enum throws InvalidCastException.
        /// </summary>
        private static int EnumToInt(Object EnumObject)
        {
            return (int)(EnumObject);
        }

        /// <summary>
        /// Reads the result straight from the engine each time; nothing is cached in the wrapper,
        /// so the returned text follows the last FormatSqlString call.
        /// </summary>
        public string GetFormattedSqlString()
        {
            return m_SqlForm.getFormattedSQLinstring();
        }

        /// <summary>
        /// Reads every setting from an XML file and assigns it through its property setter, so both
        /// the backing fields and the engine are updated. The assignments follow the property
        /// order, which is also the order SaveConfiguration writes them in.
        /// </summary>
        public void LoadConfiguration(string? configurationFile=null)
        {
            // Both null and an empty string select the default file name.
            if (string.IsNullOrEmpty(configurationFile))
            {
                // The default is SQLFormatter.xml inside the directory that
                // FlibHelper.GetCurrentDirectory returns, the same path SaveConfiguration uses by
                // default.
                ConfigurationFile = Path.Combine(FlibHelper.GetCurrentDirectory(), "SQLFormatter.xml");
            }
            else
            {
                ConfigurationFile = configurationFile;
            }

            // ConfigurationFile is already updated at this point, so it names the attempted file
            // even if loading then fails.
            XmlDocument _xmlDoc = new XmlDocument();
            // XmlDocument.Load throws for a missing file or malformed XML before any property is
            // touched, which leaves all settings as they were.
            _xmlDoc.Load(ConfigurationFile);

            // Each lookup selects the Setting under the SQLFormatter.Wrapper root whose Name
            // attribute matches. bool.Parse accepts True or False in any letter case, with
            // surrounding whitespace. Any other text, or null, throws. Properties assigned before
            // the failing line keep their new values, and later ones keep their old values.
            AlignmentAs = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AlignmentAs']"));
            AlignmentComma = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AlignmentComma']"));
            AlignmentComment = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AlignmentComment']"));
            AlignmentConcat = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AlignmentConcat']"));
            AlignmentDeclaration = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AlignmentDeclaration']"));
            AlignmentEqual = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AlignmentEqual']"));
            AlignmentKeyword = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AlignmentKeyword']"));
            AlignmentOperator = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AlignmentOperator']"));
            // Assigned before AlignmentPositionWidth, so the engine first gets the new flag with
            // the old width and then both new values.
            AlignmentPosition = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AlignmentPosition']"));
            // int.Parse uses the current culture and throws FormatException for non-numeric text
            // and OverflowException above 2147483647.
            AlignmentPositionWidth = int.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AlignmentPositionWidth']"));
            AndOrIndention = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AndOrIndention']"));
            AutomaticIndentation = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='AutomaticIndentation']"));
            // Enum.Parse is case-sensitive here and accepts a member name or a number.
            // Comma-separated names are ORed: "OneSpaceAroundBracket, OneSpaceInsideBracket" gives
            // 1|2 = 3, which is OneSpaceOutsideBracket.
            BracketSpaces = (BracketSpaceType)Enum.Parse(typeof(BracketSpaceType), FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='BracketSpaces']"));
            // Expects a name such as "UppercaseForKeywords", which yields 1 for setCase. Numeric
            // text such as "0" also parses, and it goes to the engine unchanged.
            Case = (CaseType)Enum.Parse(typeof(CaseType), FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='Case']"));
            CaseElseIndention = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='CaseElseIndention']"));
            CaseThenIndention = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='CaseThenIndention']"));
            Color = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='Color']"));
            CommaSpaces = (CommaSpaceType)Enum.Parse(typeof(CommaSpaceType), FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='CommaSpaces']"));
            CommentHostVariable = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='CommentHostVariable']"));
            DoubleIndentionMasterKeyword = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='DoubleIndentionMasterKeyword']"));
            DoubleLinebreakUnion = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='DoubleLinebreakUnion']"));
            EqualSpaces = (EqualSpacesType)Enum.Parse(typeof(EqualSpacesType), FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='EqualSpaces']"));
            // The file must hold the member name, such as "CSharp_StringBuilder_1", not the
            // Description "C# StringBuilder(1)", which Enum.Parse rejects.
            FormatLanguage = (FormatLanguageType)Enum.Parse(typeof(FormatLanguageType), FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='FormatLanguage']"));
            GraphLevel = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='GraphLevel']"));
            IndentCaseBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='IndentCaseBracket']"));
            IndentInsertBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='IndentInsertBracket']"));
            // Read before IndentionTabs, so setIndention is called twice and the second call
            // carries the loaded width and flag.
            IndentionWidth = int.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='IndentionWidth']"));
            IndentionTabs = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='IndentionTabs']"));
            IndentionConditionBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='IndentionConditionBracket']"));
            IndentionSelectBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='IndentionSelectBracket']"));
            IndentJoin = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='IndentJoin']"));
            IndentJoinOn = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='IndentJoinOn']"));
            IndentParaComment = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='IndentParaComment']"));
            // Any Int32 is accepted, including negative values, since neither the parse nor the
            // setter checks a range.
            InitialIndentation = int.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='InitialIndentation']"));
            KeepEmptyLines = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='KeepEmptyLines']"));
            LeftAlignParaComment = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LeftAlignParaComment']"));
            LinebreakAfterAnd = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LinebreakAfterAnd']"));
            LineBreakAfterCloseCaseBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakAfterCloseCaseBracket']"));
            LineBreakAfterCloseConditionBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakAfterCloseConditionBracket']"));
            LineBreakAfterCloseInsertBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakAfterCloseInsertBracket']"));
            LineBreakAfterCloseSelectBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakAfterCloseSelectBracket']"));
            LineBreakAfterComma = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakAfterComma']"));
            LineBreakAfterConcat = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakAfterConcat']"));
            LineBreakAfterConditionBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakAfterConditionBracket']"));
            LineBreakAfterOpenCaseBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakAfterOpenCaseBracket']"));
            LineBreakAfterOpenInsertBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakAfterOpenInsertBracket']"));
            LineBreakAfterSubSelectBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakAfterSubSelectBracket']"));
            LineBreakBeforeAnd = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeAnd']"));
            LinebreakBeforeBlockComment = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LinebreakBeforeBlockComment']"));
            LineBreakBeforeCloseCaseBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeCloseCaseBracket']"));
            LineBreakBeforeCloseConditionBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeCloseConditionBracket']"));
            LineBreakBeforeCloseInsertBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeCloseInsertBracket']"));
            LineBreakBeforeCloseSelectBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeCloseSelectBracket']"));
            LineBreakBeforeComma = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeComma']"));
            LineBreakBeforeConcat = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeConcat']"));
            LineBreakBeforeConditionBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeConditionBracket']"));
            LineBreakBeforeLineComment = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeLineComment']"));
            LineBreakBeforeOpenCaseBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeOpenCaseBracket']"));
            LineBreakBeforeOpenInsertBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeOpenInsertBracket']"));
            LineBreakBeforeSelectBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakBeforeSelectBracket']"));
            LineBreakCase = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakCase']"));
            LineBreakCaseAndOr = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakCaseAndOr']"));
            LineBreakCaseElse = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakCaseElse']"));
            LineBreakCaseThen = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakCaseThen']"));
            LineBreakCaseWhen = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakCaseWhen']"));
            LineBreakJoin = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakJoin']"));
            LineBreakKeyword = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineBreakKeyword']"));
            LineNumber = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LineNumber']"));
            // String settings are assigned as returned, with no parsing, so whatever text the
            // element holds is sent to the engine as is.
            LowerUpperCaseKeywords = FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='LowerUpperCaseKeywords']");
            MoveCommaLeft = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='MoveCommaLeft']"));
            NoFormatEnd = FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='NoFormatEnd']");
            NoFormatStart = FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='NoFormatStart']");
            NoFormatWanted = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='NoFormatWanted']"));
            // Parsed like the other ints; a missing or non-numeric value throws, and the settings
            // already assigned stay in place.
            NumCommas=int.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='NumCommas']"));
            NumCommasInList = int.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='NumCommasInList']"));
            OneLineSQL = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='OneLineSQL']"));
            PageWidth = int.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='PageWidth']"));
            Put1SpaceAfterComma = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='Put1SpaceAfterComma']"));
            // Taken as is, so a value longer than one character is accepted and forwarded.
            QuoteCharacter = FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='QuoteCharacter']");
            RemoveBrackets = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='RemoveBrackets']"));
            ReplaceComment = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='ReplaceComment']"));
            ReplaceHostVariable = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='ReplaceHostVariable']"));
            SmallSQLWidth = int.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SmallSQLWidth']"));
            // Parsed like the other enums, so the member name "SQL_Server" is needed, not the
            // Description "SQL Server".
            SourceSQLLanguage = (SourceSQLLanguageType)Enum.Parse(typeof(SourceSQLLanguageType), FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SourceSQLLanguage']"));
            SpacesPerLevelDynamic = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SpacesPerLevelDynamic']"));
            SP_IndentConditionBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_IndentConditionBracket']"));
            SP_IndentParmBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_IndentParmBracket']"));
            SP_LineBreakAfterAnd = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_LineBreakAfterAnd']"));
            SP_LineBreakAfterCloseConditionBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_LineBreakAfterCloseConditionBracket']"));
            SP_LineBreakAfterCloseParmBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_LineBreakAfterCloseParmBracket']"));
            SP_LineBreakAfterConditionBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_LineBreakAfterConditionBracket']"));
            SP_LineBreakAfterParmBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_LineBreakAfterParmBracket']"));
            SP_LineBreakBeforeAnd = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_LineBreakBeforeAnd']"));
            SP_LineBreakBeforeCloseConditionBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_LineBreakBeforeCloseConditionBracket']"));
            SP_LineBreakBeforeCloseParmBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_LineBreakBeforeCloseParmBracket']"));
            SP_LineBreakBeforeConditionBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_LineBreakBeforeConditionBracket']"));
            SP_LineBreakBeforeParmBracket = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SP_LineBreakBeforeParmBracket']"));
            SuppressComment = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SuppressComment']"));
            SuppressSpace = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='SuppressSpace']"));
            UseEscapeCharacter = bool.Parse(FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='UseEscapeCharacter']"));
            // The last two reads are plain strings. When every line succeeds, the engine has
            // received the full set of settings from the file.
            VariableName = FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='VariableName']");
            VariableTypes = FlibXml.XMLNodeGetInnerText(ref _xmlDoc, "/SQLFormatter.Wrapper/Setting[@Name='VariableTypes']");
        }

        /// <summary>
        /// Writes every setting to an XML file, reading the values from the property getters, which
        /// means from the backing fields rather than from the engine. The path rules match
        /// LoadConfiguration.
        /// </summary>
        public void SaveConfiguration(string? configurationFile = null)
        {
            // Null or empty selects the default SQLFormatter.xml in the current directory, as in
            // LoadConfiguration.
            if (string.IsNullOrEmpty(configurationFile))
            {
                ConfigurationFile = Path.Combine(FlibHelper.GetCurrentDirectory(), "SQLFormatter.xml");
            }
            else
            {
                // ConfigurationFile changes before anything is written, so it holds the target
                // path even when saving later fails.
                ConfigurationFile = configurationFile;
            }

            // A fresh document is built each time, so the written file contains only the settings
            // added below. Its root name matches the first step of every XPath that
            // LoadConfiguration uses.
            XmlDocument _xmlDoc = FlibXml.XMLDocumentNew("SQLFormatter.Wrapper");
            // Each Setting carries its value as text and its key in the Name attribute. The key
            // must equal the property name that LoadConfiguration queries. bool.ToString writes
            // "True" or "False", which bool.Parse reads back.
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AlignmentAs.ToString(), new string[] { "Name=AlignmentAs" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AlignmentComma.ToString(), new string[] { "Name=AlignmentComma" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AlignmentComment.ToString(), new string[] { "Name=AlignmentComment" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AlignmentConcat.ToString(), new string[] { "Name=AlignmentConcat" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AlignmentDeclaration.ToString(), new string[] { "Name=AlignmentDeclaration" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AlignmentEqual.ToString(), new string[] { "Name=AlignmentEqual" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AlignmentKeyword.ToString(), new string[] { "Name=AlignmentKeyword" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AlignmentOperator.ToString(), new string[] { "Name=AlignmentOperator" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AlignmentPosition.ToString(), new string[] { "Name=AlignmentPosition" }, false, FlibEnums.FlibXmlModes.Append);
            // int.ToString uses the current culture, matching the int.Parse in LoadConfiguration
            // on the same machine; 65 is written as "65".
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AlignmentPositionWidth.ToString(), new string[] { "Name=AlignmentPositionWidth" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AndOrIndention.ToString(), new string[] { "Name=AndOrIndention" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", AutomaticIndentation.ToString(), new string[] { "Name=AutomaticIndentation" }, false, FlibEnums.FlibXmlModes.Append);
            // Enum ToString writes the member name, such as "UnchangedSpaceInsideBracket", not the
            // Description, so Enum.Parse can read it back. An undefined value is written as its
            // number.
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", BracketSpaces.ToString(), new string[] { "Name=BracketSpaces" }, false, FlibEnums.FlibXmlModes.Append);
            // Written as the name, for example "UppercaseForKeywords", even though the engine
            // received the number 1.
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", Case.ToString(), new string[] { "Name=Case" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", CaseElseIndention.ToString(), new string[] { "Name=CaseElseIndention" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", CaseThenIndention.ToString(), new string[] { "Name=CaseThenIndention" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", Color.ToString(), new string[] { "Name=Color" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", CommaSpaces.ToString(), new string[] { "Name=CommaSpaces" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", CommentHostVariable.ToString(), new string[] { "Name=CommentHostVariable" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", DoubleIndentionMasterKeyword.ToString(), new string[] { "Name=DoubleIndentionMasterKeyword" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", DoubleLinebreakUnion.ToString(), new string[] { "Name=DoubleLinebreakUnion" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", EqualSpaces.ToString(), new string[] { "Name=EqualSpaces" }, false, FlibEnums.FlibXmlModes.Append);
            // FormatLanguage is written by member name, for example "Java_StringBuffer_2", which
            // contains no spaces or parentheses.
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", FormatLanguage.ToString(), new string[] { "Name=FormatLanguage" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", GraphLevel.ToString(), new string[] { "Name=GraphLevel" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", IndentCaseBracket.ToString(), new string[] { "Name=IndentCaseBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", IndentInsertBracket.ToString(), new string[] { "Name=IndentInsertBracket" }, false, FlibEnums.FlibXmlModes.Append);
            // Width and tab flag are saved as separate settings, though the engine receives them
            // together.
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", IndentionWidth.ToString(), new string[] { "Name=IndentionWidth" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", IndentionTabs.ToString(), new string[] { "Name=IndentionTabs" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", IndentionConditionBracket.ToString(), new string[] { "Name=IndentionConditionBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", IndentionSelectBracket.ToString(), new string[] { "Name=IndentionSelectBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", IndentJoin.ToString(), new string[] { "Name=IndentJoin" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", IndentJoinOn.ToString(), new string[] { "Name=IndentJoinOn" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", IndentParaComment.ToString(), new string[] { "Name=IndentParaComment" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", InitialIndentation.ToString(), new string[] { "Name=InitialIndentation" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", KeepEmptyLines.ToString(), new string[] { "Name=KeepEmptyLines" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LeftAlignParaComment.ToString(), new string[] { "Name=LeftAlignParaComment" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LinebreakAfterAnd.ToString(), new string[] { "Name=LinebreakAfterAnd" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakAfterCloseCaseBracket.ToString(), new string[] { "Name=LineBreakAfterCloseCaseBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakAfterCloseConditionBracket.ToString(), new string[] { "Name=LineBreakAfterCloseConditionBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakAfterCloseInsertBracket.ToString(), new string[] { "Name=LineBreakAfterCloseInsertBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakAfterCloseSelectBracket.ToString(), new string[] { "Name=LineBreakAfterCloseSelectBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakAfterComma.ToString(), new string[] { "Name=LineBreakAfterComma" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakAfterConcat.ToString(), new string[] { "Name=LineBreakAfterConcat" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakAfterConditionBracket.ToString(), new string[] { "Name=LineBreakAfterConditionBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakAfterOpenCaseBracket.ToString(), new string[] { "Name=LineBreakAfterOpenCaseBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakAfterOpenInsertBracket.ToString(), new string[] { "Name=LineBreakAfterOpenInsertBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakAfterSubSelectBracket.ToString(), new string[] { "Name=LineBreakAfterSubSelectBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeAnd.ToString(), new string[] { "Name=LineBreakBeforeAnd" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LinebreakBeforeBlockComment.ToString(), new string[] { "Name=LinebreakBeforeBlockComment" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeCloseCaseBracket.ToString(), new string[] { "Name=LineBreakBeforeCloseCaseBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeCloseConditionBracket.ToString(), new string[] { "Name=LineBreakBeforeCloseConditionBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeCloseInsertBracket.ToString(), new string[] { "Name=LineBreakBeforeCloseInsertBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeCloseSelectBracket.ToString(), new string[] { "Name=LineBreakBeforeCloseSelectBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeComma.ToString(), new string[] { "Name=LineBreakBeforeComma" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeConcat.ToString(), new string[] { "Name=LineBreakBeforeConcat" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeConditionBracket.ToString(), new string[] { "Name=LineBreakBeforeConditionBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeLineComment.ToString(), new string[] { "Name=LineBreakBeforeLineComment" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeOpenCaseBracket.ToString(), new string[] { "Name=LineBreakBeforeOpenCaseBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeOpenInsertBracket.ToString(), new string[] { "Name=LineBreakBeforeOpenInsertBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakBeforeSelectBracket.ToString(), new string[] { "Name=LineBreakBeforeSelectBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakCase.ToString(), new string[] { "Name=LineBreakCase" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakCaseAndOr.ToString(), new string[] { "Name=LineBreakCaseAndOr" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakCaseElse.ToString(), new string[] { "Name=LineBreakCaseElse" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakCaseThen.ToString(), new string[] { "Name=LineBreakCaseThen" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakCaseWhen.ToString(), new string[] { "Name=LineBreakCaseWhen" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakJoin.ToString(), new string[] { "Name=LineBreakJoin" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineBreakKeyword.ToString(), new string[] { "Name=LineBreakKeyword" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LineNumber.ToString(), new string[] { "Name=LineNumber" }, false, FlibEnums.FlibXmlModes.Append);
            // The string properties start from InitializeProperties; one set to null makes ToString
            // throw NullReferenceException here.
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", LowerUpperCaseKeywords.ToString(), new string[] { "Name=LowerUpperCaseKeywords" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", MoveCommaLeft.ToString(), new string[] { "Name=MoveCommaLeft" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", NoFormatEnd.ToString(), new string[] { "Name=NoFormatEnd" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", NoFormatStart.ToString(), new string[] { "Name=NoFormatStart" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", NoFormatWanted.ToString(), new string[] { "Name=NoFormatWanted" }, false, FlibEnums.FlibXmlModes.Append);
            // Any int, zero and negatives included, is written unchanged, since nothing here
            // checks a range.
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", NumCommas.ToString(), new string[] { "Name=NumCommas" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", NumCommasInList.ToString(), new string[] { "Name=NumCommasInList" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", OneLineSQL.ToString(), new string[] { "Name=OneLineSQL" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", PageWidth.ToString(), new string[] { "Name=PageWidth" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", Put1SpaceAfterComma.ToString(), new string[] { "Name=Put1SpaceAfterComma" }, false, FlibEnums.FlibXmlModes.Append);
            // Written as stored, so a multi-character quote round-trips through the file.
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", QuoteCharacter.ToString(), new string[] { "Name=QuoteCharacter" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", RemoveBrackets.ToString(), new string[] { "Name=RemoveBrackets" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", ReplaceComment.ToString(), new string[] { "Name=ReplaceComment" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", ReplaceHostVariable.ToString(), new string[] { "Name=ReplaceHostVariable" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SmallSQLWidth.ToString(), new string[] { "Name=SmallSQLWidth" }, false, FlibEnums.FlibXmlModes.Append);
            // Written by member name, such as "Any_SQL", for Enum.Parse on load.
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SourceSQLLanguage.ToString(), new string[] { "Name=SourceSQLLanguage" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SpacesPerLevelDynamic.ToString(), new string[] { "Name=SpacesPerLevelDynamic" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_IndentConditionBracket.ToString(), new string[] { "Name=SP_IndentConditionBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_IndentParmBracket.ToString(), new string[] { "Name=SP_IndentParmBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_LineBreakAfterAnd.ToString(), new string[] { "Name=SP_LineBreakAfterAnd" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_LineBreakAfterCloseConditionBracket.ToString(), new string[] { "Name=SP_LineBreakAfterCloseConditionBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_LineBreakAfterCloseParmBracket.ToString(), new string[] { "Name=SP_LineBreakAfterCloseParmBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_LineBreakAfterConditionBracket.ToString(), new string[] { "Name=SP_LineBreakAfterConditionBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_LineBreakAfterParmBracket.ToString(), new string[] { "Name=SP_LineBreakAfterParmBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_LineBreakBeforeAnd.ToString(), new string[] { "Name=SP_LineBreakBeforeAnd" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_LineBreakBeforeCloseConditionBracket.ToString(), new string[] { "Name=SP_LineBreakBeforeCloseConditionBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_LineBreakBeforeCloseParmBracket.ToString(), new string[] { "Name=SP_LineBreakBeforeCloseParmBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_LineBreakBeforeConditionBracket.ToString(), new string[] { "Name=SP_LineBreakBeforeConditionBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SP_LineBreakBeforeParmBracket.ToString(), new string[] { "Name=SP_LineBreakBeforeParmBracket" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SuppressComment.ToString(), new string[] { "Name=SuppressComment" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", SuppressSpace.ToString(), new string[] { "Name=SuppressSpace" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", UseEscapeCharacter.ToString(), new string[] { "Name=UseEscapeCharacter" }, false, FlibEnums.FlibXmlModes.Append);
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", VariableName.ToString(), new string[] { "Name=VariableName" }, false, FlibEnums.FlibXmlModes.Append);
            // The last setting added; adding a property requires matching lines here, in
            // LoadConfiguration and in InitializeProperties.
            FlibXml.XMLNodeAdd(ref _xmlDoc, "/SQLFormatter.Wrapper", "Setting", VariableTypes.ToString(), new string[] { "Name=VariableTypes" }, false, FlibEnums.FlibXmlModes.Append);

            // XmlDocument.Save creates the file or replaces an existing one, and it throws if the
            // directory does not exist or cannot be written.
            _xmlDoc.Save(ConfigurationFile);
        }
        #endregion
    }
}
