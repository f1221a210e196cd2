/*
 * An immutable value object that pairs a level's shared completion data with an achievement star
 * count. Equality, hashing and the == and != operators all compare the two fields, so separate
 * instances with equal fields count as equal.
 */
namespace Assets.Code.Models
{
    public class LevelCompletedNormalData : System.IEquatable<LevelCompletedNormalData>
    {
        public readonly LevelCompletedCommonData commonData;

        public readonly int achievementStars;

        public LevelCompletedNormalData(LevelCompletedCommonData commonData, int achievementStars)
        {
            this.commonData = commonData;
            this.achievementStars = achievementStars;
        }

        public override string ToString()
        {
            return
                $"{nameof(LevelCompletedNormalData)}(" +
                $"{nameof(commonData)}: {commonData}, " +
                $"{nameof(achievementStars)}: {achievementStars})";
        }

        public override int GetHashCode()
        {
            int hash = 0;
            
            // Null commonData hashes as zero. With null data and 3 stars, the hash becomes 0, then
            // (0 * 397) ^ 3 = 3. Multiplying by 397 before each XOR makes field order matter.
            hash = (hash * 397) ^ (commonData == null ? 0 : commonData.GetHashCode());
            hash = (hash * 397) ^ achievementStars;
            
            return hash;
        }

        public bool Equals(LevelCompletedNormalData other)
        {
            return
                !ReferenceEquals(other, null) &&
                Equals(commonData, other.commonData) &&
                achievementStars == other.achievementStars;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is LevelCompletedNormalData && Equals((LevelCompletedNormalData) obj);
        }

        public static bool operator ==(LevelCompletedNormalData left, LevelCompletedNormalData right)
        {
            // The static object.Equals returns true when both sides are null and false when only
            // one is; otherwise it calls the Equals(object) override. Writing left == right here
            // would call this operator again without end.
            return Equals(left, right);
        }

        public static bool operator !=(LevelCompletedNormalData left, LevelCompletedNormalData right)
        {
            return !Equals(left, right);
        }
    }
}
