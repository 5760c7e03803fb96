/*
 * Declares three enumerations: a text casing choice, the unit down to which two date-times are
 * compared, and message kinds.
 */
namespace pelvozo {
    public enum CharacterCasing {
        Normal,
        Lower,
        Upper
    }

    public enum DateTimeCompareType { 
        ByYear,
        ByMonth,
        ByDay,
        ByHour,
        ByMinute,
        BySecond
    }
    
    public enum MessageType { 
        /// <summary>
        /// Numbering starts at 1, so default(MessageType) matches no name; the aliases below share
        /// these numbers and compare equal to them.
        /// </summary>
        Error = 1,
        Exclamation = 2,
        Request = 3,
        Question = 4,
        Information = 5,
        Waiting = 6,
        Success = 7,
        OK = 8,

        // The callers' other spellings of the same kinds.
        ERROR = Error,
        Critical = Error,
        CriticalError = Error,
        Warning = Exclamation,
        WARNING = Exclamation,
        QUESTION = Question,
        YesNo = Question,
        INFORMATION = Information,
        Info = Information,
        WAIT = Waiting,
        DataMigration = Waiting
    }
}
