using System;
using System.Globalization;

namespace SyriRen.UPnP.Authentication
{
    internal class OutstandingChallenges
    {
        private const int OUTSTANDING_CHALLENGE_QUEUE_SIZE = 10;

        private byte[][] m_outstandingChallenges = new byte[OUTSTANDING_CHALLENGE_QUEUE_SIZE][];
        private int m_indexEnd = -1;
        private object m_lock = new Object();

        internal OutstandingChallenges()
        {
            for (int i = 0; i < OUTSTANDING_CHALLENGE_QUEUE_SIZE; i++)
            {
                m_outstandingChallenges[i] = null;
            }
        }

        /// <summary>
        /// Checks if given challenge is an outstanding challenge and throws if it is not.
        /// </summary>
        /// <param name="challenge">Challenge to check.</param>
        internal void ValidateChallenge(byte[] challenge)
        {
            if (challenge == null || challenge.Length < 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "null is an invalid challenge"),
                    "challenge");
            }

            int index = FindChallengeIndex(challenge);
            if (index < 0)
            {
                throw new System.UnauthorizedAccessException(
                    string.Format(CultureInfo.InvariantCulture,
                        "Invalid challenge in authentication code. Challenge is not an oustanding challenge or has expired."));
            }
        }

        /// <summary>
        /// Registers a challenge in the array as an outstanding challenge.
        /// </summary>
        /// <param name="challenge">Challenge to register.</param>
        internal void RegisterChallenge(byte[] challenge)
        {
            if (challenge == null || challenge.Length < 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "null is an invalid challenge"),
                    "challenge");

            }

            lock (m_lock)
            {
                int index = FindChallengeIndex(challenge);
                if (index >= 0)
                {
                    return;
                }

                if (m_indexEnd == OUTSTANDING_CHALLENGE_QUEUE_SIZE - 1)
                {
                    ExpireOldestChallenge();
                }

                m_indexEnd++;
                int bufferLength = challenge.Length;
                m_outstandingChallenges[m_indexEnd] = new byte[bufferLength];
                Buffer.BlockCopy(challenge, 0, m_outstandingChallenges[m_indexEnd], 0, bufferLength);
            }
        }

        /// <summary>
        /// Revokes a challenge from the array.
        /// </summary>
        /// <param name="challenge">Challenge to revoke.</param>
        internal void RevokeChallenge(byte[] challenge)
        {
            lock (m_lock)
            {
                if (challenge != null && challenge.Length >= 1 && m_indexEnd >= 0)
                {
                    if (AuthenticationAlgorithms.CompareByteArrays(m_outstandingChallenges[m_indexEnd], challenge))
                    {
                        m_outstandingChallenges[m_indexEnd] = null;
                        m_indexEnd--;
                    }
                    else
                    {
                        int index = FindChallengeIndex(challenge);
                        if (index >= 0)
                        {
                            RevokeChallengeByIndex(index);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds a challenge within the list of outstanding challenges.
        /// </summary>
        /// <param name="challenge">Challenge to search for.</param>
        /// <returns>
        /// -1      if not found,
        /// otherwise       index of the challenge
        /// </returns>
        private int FindChallengeIndex(byte[] challenge)
        {
            if (challenge == null || challenge.Length < 1)
            {
                return -1;
            }

            int index = -1;
            lock (m_lock)
            {
                for (int i = 0; i <= m_indexEnd && index < 0; i++)
                {
                    if (AuthenticationAlgorithms.CompareByteArrays(m_outstandingChallenges[i], challenge))
                    {
                        index = i;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Revokes a challenge given its index in the list of outstanding challenges.
        /// </summary>
        /// <param name="index">Index of the challenge to revoke.</param>
        private void RevokeChallengeByIndex(int index)
        {
            lock (m_lock)
            {
                if (index < 0 || index > m_indexEnd)
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.InvariantCulture,
                            "index given to RevokeChallengeByIndex is out of range"),
                        "index");
                }

                for (int i = index; i < m_indexEnd; i++)
                {
                    m_outstandingChallenges[i] = m_outstandingChallenges[i + 1];
                }
                m_outstandingChallenges[m_indexEnd] = null;
                m_indexEnd--;
            }
        }

        /// <summary>
        /// Removes the first challenge from list of outstanding challenges.
        /// </summary>
        private void ExpireOldestChallenge()
        {
            RevokeChallengeByIndex(0);
        }
    }
}
