/*
 * Rates password strength and reports how a user's password stands with respect to expiry.
 * Strength starts from a base score, rejects short inputs early, then adds points for length and
 * for regex matches on digits, mixed case and symbols. The status check loads the user from the
 * database and classifies the account by type, change flag and expiry time in ticks.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

using SolroNor.Data;

namespace SolroNor.Source.Config.Password
{
    public class Passwords
    {
        /// <summary>
        /// The numeric values match the integer score that CheckingPasswordStrength casts to this
        /// enum.
        /// </summary>
        public enum PasswordScore
        {
            Blank = 0,
            VeryWeak = 1,
            Weak = 2,
            Medium = 3,
            Strong = 4,
            VeryStrong = 5
        }

        /// <summary>
        /// эКз оценки сложности пароля
        /// 
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public PasswordScore CheckingPasswordStrength(string password)
        {
            // The score starts at 1 and gains one point for each condition below that holds.
            int score = 1;

            //1 Длина пароля
            if (password.Length < 1)
                return PasswordScore.Blank;
            if (password.Length < 4)
                return PasswordScore.VeryWeak;

            if (password.Length >= 8)
                score++;
            if (password.Length >= 12)
                score++;

            // 3 Наличие цифр
            if (Regex.IsMatch(password, "[0-9]+(\\.[0-9][0-9]?)?",
                RegexOptions.ECMAScript))
                score++;

            // 4 наличие строгость букв
            if (Regex.IsMatch(password, "^(?=.*[a-z])(?=.*[A-Z]).+$",
                RegexOptions.ECMAScript))
                score++;

            // 5 наличие знаков выполнения
            if (Regex.IsMatch(password, "[!,@,#,$,%,^,&,*,?,_,~,\\-,£,(,)]",
                RegexOptions.ECMAScript))
                score++;

            // Trace for "Abcdefgh1!" (10 characters): 1, plus 1 for 8 or more characters = 2, plus
            // a digit = 3, plus mixed case = 4, plus '!' = 5, giving VeryStrong.
            return (PasswordScore)score;
        }

        /// <summary>
        /// Проверка времени жизни пароля
        /// </summary>
        /// <param name="idUser"></param>
        /// <returns></returns>
        public StatusPassword CheckStatusPassword(long idUser)
        {
            // The database context is disposed when the using block ends, including on the early
            // returns below.
            using (var db = new FendevikDB())
            {
                var user = db.Users
                    .Select(u => u)
                    .Where(u => u.Id == idUser)
                    .FirstOrDefault();

                //8.5.0.28 - предустановленный аккаунт, требуется смена пароля обязательна.
                if ((user.UserType == 2) && (user.IdOrg == 0)
                )
                {
                    // Тот самый суперадмин
                    return StatusPassword.AdminMain;
                }

                // A PasswordChange value of 0 (New) or below gives NewPassword. Any higher value,
                // such as EditAdmin or NoPassword, leads to the expiry checks.
                if ((user.PasswordChange > (long)TypeChangePassword.New))
                {
                    // PasswordTimeEnd is compared with DateTime.Now in ticks of 100 nanoseconds.
                    if (user.PasswordTimeEnd > DateTime.Now.Ticks)
                    {
                        // 480000000 ticks × 100 ns = 48 seconds. Because the end time is already
                        // known to be in the future here, the absolute value is simply the time
                        // remaining.
                        if (Math.Abs(user.PasswordTimeEnd - DateTime.Now.Ticks) < 480000000)
                        {
                            return StatusPassword.ExpiresSoon;
                        }
                        else
                        {
                            return StatusPassword.Working;
                        }
                    }
                    else
                    {
                        // An expiry time equal to or earlier than now gives End.
                        return StatusPassword.End;
                    }
                }
                else
                {
                    return StatusPassword.NewPassword;
                }
            }
        }

        /// <summary>
        /// Статус пароля
        /// </summary>
        public enum StatusPassword
        {
            Working = 0,
            ExpiresSoon = 1,
            End = 2,
            NewPassword = 3,
            AdminMain = 4
        }


        /// <summary>
        /// These values are compared with user.PasswordChange after a cast to long.
        /// </summary>
        public enum TypeChangePassword
        {
            New = 0,
            EditAdmin = 1,
            NoPassword = 2
        }
    }
}
