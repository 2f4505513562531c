/*
 * Holds a user's id, email and name, either alone in UserDto or paired with one claim's name and
 * id in UserClaimDto.
 */
using System;

namespace SharedAppWeb.DTOs
{
    public class UserClaimDto
    {
        public Guid Id { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
        public string ClaimName { get; set; }
        public string ClaimId { get; set; }
    }

    public class UserDto
    {
        /// <summary>
        /// Empty constructor, so every property starts at its default.
        /// </summary>
        public UserDto()
        {
        }

        public Guid Id { get; set; }
        public string Email { get; set; }
        public string UserName { get; set; }
    }
}
