/*
 * Wraps one Regex with a pattern and an input string, and answers whether the input matches and
 * how many matches it has. IsMatch and MatchesCount both store the pattern and input on the
 * instance, then run the test either inline or on a new thread that is joined at once. The caller
 * blocks in both modes and reads the result from a field that calls on the same instance share.
 */
using System.Text.RegularExpressions;
using System.Threading;

namespace MyMP
{
    public class AsRE
    {
        private Regex _rRE;
        private string _pattern;
        private string _input;

        private bool _IsMatch;
        private int _MatchesCount;

        public string pattern
        {
            // A new Regex is built only when the pattern differs from the stored one, so repeated
            // calls with the same pattern reuse the existing object.
            set
            {
                if (value != _pattern)
                {
                    _pattern = value;
                    _rRE = new Regex(_pattern);
                }
            }
            get
            {
                return _pattern;
            }
        }

        public string input
        {
            set
            {
                _input = value;
            }
            get
            {
                return _input;
            }
        }

        /// <summary>
        /// Reads _rRE, so a pattern has to be set before this property is read.
        /// </summary>
        public MatchCollection MatchesContent
        {
            get
            {
                return _rRE.Matches(_input);
            }
        }
        
        public bool IsMatch(string pattern, string input, bool Async)
        {
            _IsMatch = false;

            this.pattern = pattern;
            this.input = input;

            if (!Async)
            {
                IsMatchAsync();
            }
            else
            {
                Thread oThread = new Thread(IsMatchAsync);
                oThread.Start();
                oThread.Join();
            }

            return _IsMatch;
        }

        public int MatchesCount(string pattern, string input, bool Async)
        {
            _MatchesCount = 0;

            this.pattern = pattern;
            this.input = input;

            if (!Async)
            {
                MatchesCountAsync();
            }
            else
            {
                Thread oThread = new Thread(MatchesCountAsync);
                oThread.Start();
                oThread.Join();
            }

            return _MatchesCount;
        }

        private void IsMatchAsync()
        {
            _IsMatch = _rRE.IsMatch(_input);
        }

        private void MatchesCountAsync()
        {
            _MatchesCount = _rRE.Matches(_input).Count;
        }
    }
}
