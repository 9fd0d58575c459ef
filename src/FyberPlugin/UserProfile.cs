/*
 * Enumerations of user profile attributes, each member pinned to an explicit integer so the
 * underlying values stay fixed if members are reordered. Member names are lower case with
 * underscores. UserGender and UserEthnicity end with an other member, while UserEducation starts
 * at other = 0.
 */
namespace FyberPlugin
{
    public enum UserGender
    {
        male = 0,
        female = 1,
        other = 2
    }

    public enum UserEthnicity
    {
        asian = 0,
        black = 1,
        hispanic = 2,
        indian = 3,
        middle_eastern = 4,
        native_american = 5,
        pacific_islander = 6,
        white = 7,
        other = 8
    }

    public enum UserMaritalStatus
    {
        single = 0,
        relationship = 1,
        married = 2,
        divorced = 3,
        engaged = 4
    }

    public enum UserSexualOrientation
    {
        straight = 0,
        bisexual = 1,
        gay = 2,
        unknown = 3
    }

    public enum UserEducation
    {
        /// <summary>
        /// Unlike the other enumerations, other takes value 0 here, so a default UserEducation is
        /// other.
        /// </summary>
        other = 0,
        none = 1,
        high_school = 2,
        in_college = 3,
        some_college = 4,
        associates = 5,
        bachelors = 6,
        masters = 7,
        doctorate = 8
    }

    public enum UserConnection
    {
        wifi = 0,
        three_g = 1
    }

}
