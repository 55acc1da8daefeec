/*
 * Exposes 224 read-only static properties, Comm_Key4043 through Comm_Key4266, and each one returns
 * the ComponentResourceKey stored in the class's shared LanguageDic under a string identical to
 * the property's own name. Nothing is computed or cached here, because every getter does a fresh
 * indexer lookup. What comes back is whatever LanguageDic holds for that name at the moment of the
 * read. LanguageDic must therefore be populated before any of these getters runs. The properties
 * give callers, including XAML through x:Static, a compiler-checked member name in place of a raw
 * string.
 */
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.Language
{
    public static partial class CommKey
    {
        /// <summary>
        /// This is the lowest key in this part of the class. The getter indexes LanguageDic with
        /// the literal "Comm_Key4043", and the literal and the property name are kept identical
        /// only by hand. A rename that changes just one of them points the property at a different
        /// entry or at none. For example, reading Comm_Key4043 evaluates
        /// LanguageDic["Comm_Key4043"] and returns that value unchanged.
        /// </summary>
        public static ComponentResourceKey Comm_Key4043 { get { return LanguageDic["Comm_Key4043"]; } }
        /// <summary>
        /// Each read repeats the dictionary lookup, so code that needs the same key many times can
        /// store the result in a local to avoid repeating the lookup.
        /// </summary>
        public static ComponentResourceKey Comm_Key4044 { get { return LanguageDic["Comm_Key4044"]; } }
        /// <summary>
        /// What happens when the string is absent depends on LanguageDic's indexer. If it is a
        /// Dictionary&lt;string, ComponentResourceKey&gt;, a missing entry throws
        /// KeyNotFoundException at the moment the property is read, not when the class is first
        /// used.
        /// </summary>
        public static ComponentResourceKey Comm_Key4045 { get { return LanguageDic["Comm_Key4045"]; } }
        /// <summary>
        /// In XAML, a property like this one is referenced through x:Static on the CommKey type in
        /// the Selnetix.Language namespace, and the returned key is then passed to a resource
        /// lookup. That lookup, not this getter, resolves the key to an actual resource.
        /// </summary>
        public static ComponentResourceKey Comm_Key4046 { get { return LanguageDic["Comm_Key4046"]; } }
        public static ComponentResourceKey Comm_Key4047 { get { return LanguageDic["Comm_Key4047"]; } }
        public static ComponentResourceKey Comm_Key4048 { get { return LanguageDic["Comm_Key4048"]; } }
        public static ComponentResourceKey Comm_Key4049 { get { return LanguageDic["Comm_Key4049"]; } }
        public static ComponentResourceKey Comm_Key4050 { get { return LanguageDic["Comm_Key4050"]; } }
        public static ComponentResourceKey Comm_Key4051 { get { return LanguageDic["Comm_Key4051"]; } }
        public static ComponentResourceKey Comm_Key4052 { get { return LanguageDic["Comm_Key4052"]; } }
        public static ComponentResourceKey Comm_Key4053 { get { return LanguageDic["Comm_Key4053"]; } }
        /// <summary>
        /// The numeric suffix has no arithmetic role because it is only part of a plain string.
        /// Comm_Key4054 and Comm_Key4055 are unrelated entries that merely sit next to each other
        /// in naming order.
        /// </summary>
        public static ComponentResourceKey Comm_Key4054 { get { return LanguageDic["Comm_Key4054"]; } }
        public static ComponentResourceKey Comm_Key4055 { get { return LanguageDic["Comm_Key4055"]; } }
        public static ComponentResourceKey Comm_Key4056 { get { return LanguageDic["Comm_Key4056"]; } }
        public static ComponentResourceKey Comm_Key4057 { get { return LanguageDic["Comm_Key4057"]; } }
        public static ComponentResourceKey Comm_Key4058 { get { return LanguageDic["Comm_Key4058"]; } }
        public static ComponentResourceKey Comm_Key4059 { get { return LanguageDic["Comm_Key4059"]; } }
        public static ComponentResourceKey Comm_Key4060 { get { return LanguageDic["Comm_Key4060"]; } }
        public static ComponentResourceKey Comm_Key4061 { get { return LanguageDic["Comm_Key4061"]; } }
        public static ComponentResourceKey Comm_Key4062 { get { return LanguageDic["Comm_Key4062"]; } }
        public static ComponentResourceKey Comm_Key4063 { get { return LanguageDic["Comm_Key4063"]; } }
        /// <summary>
        /// To add a key after Comm_Key4266, two things are needed: an entry under the new name in
        /// LanguageDic, and a property following this same pattern. Declaring the property alone
        /// compiles, but its first read asks LanguageDic for a name it does not contain.
        /// </summary>
        public static ComponentResourceKey Comm_Key4064 { get { return LanguageDic["Comm_Key4064"]; } }
        public static ComponentResourceKey Comm_Key4065 { get { return LanguageDic["Comm_Key4065"]; } }
        public static ComponentResourceKey Comm_Key4066 { get { return LanguageDic["Comm_Key4066"]; } }
        public static ComponentResourceKey Comm_Key4067 { get { return LanguageDic["Comm_Key4067"]; } }
        public static ComponentResourceKey Comm_Key4068 { get { return LanguageDic["Comm_Key4068"]; } }
        public static ComponentResourceKey Comm_Key4069 { get { return LanguageDic["Comm_Key4069"]; } }
        public static ComponentResourceKey Comm_Key4070 { get { return LanguageDic["Comm_Key4070"]; } }
        public static ComponentResourceKey Comm_Key4071 { get { return LanguageDic["Comm_Key4071"]; } }
        public static ComponentResourceKey Comm_Key4072 { get { return LanguageDic["Comm_Key4072"]; } }
        public static ComponentResourceKey Comm_Key4073 { get { return LanguageDic["Comm_Key4073"]; } }
        /// <summary>
        /// The property has only a getter, so callers cannot reassign the key through CommKey. Any
        /// change to what Comm_Key4074 returns has to go through LanguageDic itself.
        /// </summary>
        public static ComponentResourceKey Comm_Key4074 { get { return LanguageDic["Comm_Key4074"]; } }
        public static ComponentResourceKey Comm_Key4075 { get { return LanguageDic["Comm_Key4075"]; } }
        public static ComponentResourceKey Comm_Key4076 { get { return LanguageDic["Comm_Key4076"]; } }
        public static ComponentResourceKey Comm_Key4077 { get { return LanguageDic["Comm_Key4077"]; } }
        public static ComponentResourceKey Comm_Key4078 { get { return LanguageDic["Comm_Key4078"]; } }
        public static ComponentResourceKey Comm_Key4079 { get { return LanguageDic["Comm_Key4079"]; } }
        public static ComponentResourceKey Comm_Key4080 { get { return LanguageDic["Comm_Key4080"]; } }
        public static ComponentResourceKey Comm_Key4081 { get { return LanguageDic["Comm_Key4081"]; } }
        public static ComponentResourceKey Comm_Key4082 { get { return LanguageDic["Comm_Key4082"]; } }
        public static ComponentResourceKey Comm_Key4083 { get { return LanguageDic["Comm_Key4083"]; } }
        /// <summary>
        /// CommKey is declared static and cannot be instantiated, so all access goes through the
        /// type name, as in CommKey.Comm_Key4084.
        /// </summary>
        public static ComponentResourceKey Comm_Key4084 { get { return LanguageDic["Comm_Key4084"]; } }
        public static ComponentResourceKey Comm_Key4085 { get { return LanguageDic["Comm_Key4085"]; } }
        public static ComponentResourceKey Comm_Key4086 { get { return LanguageDic["Comm_Key4086"]; } }
        public static ComponentResourceKey Comm_Key4087 { get { return LanguageDic["Comm_Key4087"]; } }
        public static ComponentResourceKey Comm_Key4088 { get { return LanguageDic["Comm_Key4088"]; } }
        public static ComponentResourceKey Comm_Key4089 { get { return LanguageDic["Comm_Key4089"]; } }
        public static ComponentResourceKey Comm_Key4090 { get { return LanguageDic["Comm_Key4090"]; } }
        public static ComponentResourceKey Comm_Key4091 { get { return LanguageDic["Comm_Key4091"]; } }
        public static ComponentResourceKey Comm_Key4092 { get { return LanguageDic["Comm_Key4092"]; } }
        public static ComponentResourceKey Comm_Key4093 { get { return LanguageDic["Comm_Key4093"]; } }
        /// <summary>
        /// An expression-bodied form, =&gt; LanguageDic["Comm_Key4094"], would compile to the same
        /// getter. The block form used throughout this file changes nothing at runtime.
        /// </summary>
        public static ComponentResourceKey Comm_Key4094 { get { return LanguageDic["Comm_Key4094"]; } }
        public static ComponentResourceKey Comm_Key4095 { get { return LanguageDic["Comm_Key4095"]; } }
        public static ComponentResourceKey Comm_Key4096 { get { return LanguageDic["Comm_Key4096"]; } }
        public static ComponentResourceKey Comm_Key4097 { get { return LanguageDic["Comm_Key4097"]; } }
        public static ComponentResourceKey Comm_Key4098 { get { return LanguageDic["Comm_Key4098"]; } }
        public static ComponentResourceKey Comm_Key4099 { get { return LanguageDic["Comm_Key4099"]; } }
        /// <summary>
        /// As a worked example of the naming rule, the property ending in 4100 reads the entry
        /// whose string is "Comm_Key4100", zeros included. The key string is written out literally
        /// rather than built by formatting a number, so no padding or numeric conversion is
        /// involved.
        /// </summary>
        public static ComponentResourceKey Comm_Key4100 { get { return LanguageDic["Comm_Key4100"]; } }
        public static ComponentResourceKey Comm_Key4101 { get { return LanguageDic["Comm_Key4101"]; } }
        public static ComponentResourceKey Comm_Key4102 { get { return LanguageDic["Comm_Key4102"]; } }
        public static ComponentResourceKey Comm_Key4103 { get { return LanguageDic["Comm_Key4103"]; } }
        public static ComponentResourceKey Comm_Key4104 { get { return LanguageDic["Comm_Key4104"]; } }
        public static ComponentResourceKey Comm_Key4105 { get { return LanguageDic["Comm_Key4105"]; } }
        public static ComponentResourceKey Comm_Key4106 { get { return LanguageDic["Comm_Key4106"]; } }
        public static ComponentResourceKey Comm_Key4107 { get { return LanguageDic["Comm_Key4107"]; } }
        public static ComponentResourceKey Comm_Key4108 { get { return LanguageDic["Comm_Key4108"]; } }
        public static ComponentResourceKey Comm_Key4109 { get { return LanguageDic["Comm_Key4109"]; } }
        public static ComponentResourceKey Comm_Key4110 { get { return LanguageDic["Comm_Key4110"]; } }
        public static ComponentResourceKey Comm_Key4111 { get { return LanguageDic["Comm_Key4111"]; } }
        public static ComponentResourceKey Comm_Key4112 { get { return LanguageDic["Comm_Key4112"]; } }
        public static ComponentResourceKey Comm_Key4113 { get { return LanguageDic["Comm_Key4113"]; } }
        /// <summary>
        /// The order of these declarations has no effect on behaviour. Each getter is independent,
        /// touches only LanguageDic and reads no other property, so entries can be reordered or
        /// grouped without changing any result.
        /// </summary>
        public static ComponentResourceKey Comm_Key4114 { get { return LanguageDic["Comm_Key4114"]; } }
        public static ComponentResourceKey Comm_Key4115 { get { return LanguageDic["Comm_Key4115"]; } }
        public static ComponentResourceKey Comm_Key4116 { get { return LanguageDic["Comm_Key4116"]; } }
        public static ComponentResourceKey Comm_Key4117 { get { return LanguageDic["Comm_Key4117"]; } }
        public static ComponentResourceKey Comm_Key4118 { get { return LanguageDic["Comm_Key4118"]; } }
        public static ComponentResourceKey Comm_Key4119 { get { return LanguageDic["Comm_Key4119"]; } }
        public static ComponentResourceKey Comm_Key4120 { get { return LanguageDic["Comm_Key4120"]; } }
        public static ComponentResourceKey Comm_Key4121 { get { return LanguageDic["Comm_Key4121"]; } }
        public static ComponentResourceKey Comm_Key4122 { get { return LanguageDic["Comm_Key4122"]; } }
        public static ComponentResourceKey Comm_Key4123 { get { return LanguageDic["Comm_Key4123"]; } }
        public static ComponentResourceKey Comm_Key4124 { get { return LanguageDic["Comm_Key4124"]; } }
        public static ComponentResourceKey Comm_Key4125 { get { return LanguageDic["Comm_Key4125"]; } }
        public static ComponentResourceKey Comm_Key4126 { get { return LanguageDic["Comm_Key4126"]; } }
        public static ComponentResourceKey Comm_Key4127 { get { return LanguageDic["Comm_Key4127"]; } }
        public static ComponentResourceKey Comm_Key4128 { get { return LanguageDic["Comm_Key4128"]; } }
        public static ComponentResourceKey Comm_Key4129 { get { return LanguageDic["Comm_Key4129"]; } }
        public static ComponentResourceKey Comm_Key4130 { get { return LanguageDic["Comm_Key4130"]; } }
        public static ComponentResourceKey Comm_Key4131 { get { return LanguageDic["Comm_Key4131"]; } }
        public static ComponentResourceKey Comm_Key4132 { get { return LanguageDic["Comm_Key4132"]; } }
        public static ComponentResourceKey Comm_Key4133 { get { return LanguageDic["Comm_Key4133"]; } }
        /// <summary>
        /// The lookup runs on every access. If LanguageDic's entry for "Comm_Key4134" is replaced,
        /// later reads of this property return the new key, while values already captured by
        /// callers keep the old one.
        /// </summary>
        public static ComponentResourceKey Comm_Key4134 { get { return LanguageDic["Comm_Key4134"]; } }
        public static ComponentResourceKey Comm_Key4135 { get { return LanguageDic["Comm_Key4135"]; } }
        public static ComponentResourceKey Comm_Key4136 { get { return LanguageDic["Comm_Key4136"]; } }
        public static ComponentResourceKey Comm_Key4137 { get { return LanguageDic["Comm_Key4137"]; } }
        public static ComponentResourceKey Comm_Key4138 { get { return LanguageDic["Comm_Key4138"]; } }
        public static ComponentResourceKey Comm_Key4139 { get { return LanguageDic["Comm_Key4139"]; } }
        public static ComponentResourceKey Comm_Key4140 { get { return LanguageDic["Comm_Key4140"]; } }
        public static ComponentResourceKey Comm_Key4141 { get { return LanguageDic["Comm_Key4141"]; } }
        public static ComponentResourceKey Comm_Key4142 { get { return LanguageDic["Comm_Key4142"]; } }
        public static ComponentResourceKey Comm_Key4143 { get { return LanguageDic["Comm_Key4143"]; } }
        public static ComponentResourceKey Comm_Key4144 { get { return LanguageDic["Comm_Key4144"]; } }
        public static ComponentResourceKey Comm_Key4145 { get { return LanguageDic["Comm_Key4145"]; } }
        public static ComponentResourceKey Comm_Key4146 { get { return LanguageDic["Comm_Key4146"]; } }
        public static ComponentResourceKey Comm_Key4147 { get { return LanguageDic["Comm_Key4147"]; } }
        public static ComponentResourceKey Comm_Key4148 { get { return LanguageDic["Comm_Key4148"]; } }
        public static ComponentResourceKey Comm_Key4149 { get { return LanguageDic["Comm_Key4149"]; } }
        /// <summary>
        /// The returned key is the object held in LanguageDic, not a new one built by this getter.
        /// No ComponentResourceKey constructor is called anywhere in this file, so two reads return
        /// the same instance as long as the dictionary entry is unchanged.
        /// </summary>
        public static ComponentResourceKey Comm_Key4150 { get { return LanguageDic["Comm_Key4150"]; } }
        public static ComponentResourceKey Comm_Key4151 { get { return LanguageDic["Comm_Key4151"]; } }
        public static ComponentResourceKey Comm_Key4152 { get { return LanguageDic["Comm_Key4152"]; } }
        public static ComponentResourceKey Comm_Key4153 { get { return LanguageDic["Comm_Key4153"]; } }
        public static ComponentResourceKey Comm_Key4154 { get { return LanguageDic["Comm_Key4154"]; } }
        public static ComponentResourceKey Comm_Key4155 { get { return LanguageDic["Comm_Key4155"]; } }
        public static ComponentResourceKey Comm_Key4156 { get { return LanguageDic["Comm_Key4156"]; } }
        public static ComponentResourceKey Comm_Key4157 { get { return LanguageDic["Comm_Key4157"]; } }
        public static ComponentResourceKey Comm_Key4158 { get { return LanguageDic["Comm_Key4158"]; } }
        public static ComponentResourceKey Comm_Key4159 { get { return LanguageDic["Comm_Key4159"]; } }
        public static ComponentResourceKey Comm_Key4160 { get { return LanguageDic["Comm_Key4160"]; } }
        public static ComponentResourceKey Comm_Key4161 { get { return LanguageDic["Comm_Key4161"]; } }
        public static ComponentResourceKey Comm_Key4162 { get { return LanguageDic["Comm_Key4162"]; } }
        public static ComponentResourceKey Comm_Key4163 { get { return LanguageDic["Comm_Key4163"]; } }
        public static ComponentResourceKey Comm_Key4164 { get { return LanguageDic["Comm_Key4164"]; } }
        public static ComponentResourceKey Comm_Key4165 { get { return LanguageDic["Comm_Key4165"]; } }
        public static ComponentResourceKey Comm_Key4166 { get { return LanguageDic["Comm_Key4166"]; } }
        /// <summary>
        /// ComponentResourceKey overrides equality to compare its type and resource id. Resource
        /// dictionaries therefore match keys by that content, not by which property produced them.
        /// </summary>
        public static ComponentResourceKey Comm_Key4167 { get { return LanguageDic["Comm_Key4167"]; } }
        public static ComponentResourceKey Comm_Key4168 { get { return LanguageDic["Comm_Key4168"]; } }
        public static ComponentResourceKey Comm_Key4169 { get { return LanguageDic["Comm_Key4169"]; } }
        public static ComponentResourceKey Comm_Key4170 { get { return LanguageDic["Comm_Key4170"]; } }
        public static ComponentResourceKey Comm_Key4171 { get { return LanguageDic["Comm_Key4171"]; } }
        public static ComponentResourceKey Comm_Key4172 { get { return LanguageDic["Comm_Key4172"]; } }
        public static ComponentResourceKey Comm_Key4173 { get { return LanguageDic["Comm_Key4173"]; } }
        /// <summary>
        /// Referencing this property from C# and from XAML x:Static yields the same value, because
        /// both simply invoke this getter.
        /// </summary>
        public static ComponentResourceKey Comm_Key4174 { get { return LanguageDic["Comm_Key4174"]; } }
        public static ComponentResourceKey Comm_Key4175 { get { return LanguageDic["Comm_Key4175"]; } }
        public static ComponentResourceKey Comm_Key4176 { get { return LanguageDic["Comm_Key4176"]; } }
        public static ComponentResourceKey Comm_Key4177 { get { return LanguageDic["Comm_Key4177"]; } }
        public static ComponentResourceKey Comm_Key4178 { get { return LanguageDic["Comm_Key4178"]; } }
        public static ComponentResourceKey Comm_Key4179 { get { return LanguageDic["Comm_Key4179"]; } }
        public static ComponentResourceKey Comm_Key4180 { get { return LanguageDic["Comm_Key4180"]; } }
        public static ComponentResourceKey Comm_Key4181 { get { return LanguageDic["Comm_Key4181"]; } }
        public static ComponentResourceKey Comm_Key4182 { get { return LanguageDic["Comm_Key4182"]; } }
        public static ComponentResourceKey Comm_Key4183 { get { return LanguageDic["Comm_Key4183"]; } }
        /// <summary>
        /// Nothing in this getter guards against a null LanguageDic. If the shared dictionary has
        /// not been assigned when this runs, the read fails with a NullReferenceException instead
        /// of returning a default key.
        /// </summary>
        public static ComponentResourceKey Comm_Key4184 { get { return LanguageDic["Comm_Key4184"]; } }
        public static ComponentResourceKey Comm_Key4185 { get { return LanguageDic["Comm_Key4185"]; } }
        public static ComponentResourceKey Comm_Key4186 { get { return LanguageDic["Comm_Key4186"]; } }
        public static ComponentResourceKey Comm_Key4187 { get { return LanguageDic["Comm_Key4187"]; } }
        public static ComponentResourceKey Comm_Key4188 { get { return LanguageDic["Comm_Key4188"]; } }
        public static ComponentResourceKey Comm_Key4189 { get { return LanguageDic["Comm_Key4189"]; } }
        public static ComponentResourceKey Comm_Key4190 { get { return LanguageDic["Comm_Key4190"]; } }
        public static ComponentResourceKey Comm_Key4191 { get { return LanguageDic["Comm_Key4191"]; } }
        public static ComponentResourceKey Comm_Key4192 { get { return LanguageDic["Comm_Key4192"]; } }
        public static ComponentResourceKey Comm_Key4193 { get { return LanguageDic["Comm_Key4193"]; } }
        public static ComponentResourceKey Comm_Key4194 { get { return LanguageDic["Comm_Key4194"]; } }
        public static ComponentResourceKey Comm_Key4195 { get { return LanguageDic["Comm_Key4195"]; } }
        public static ComponentResourceKey Comm_Key4196 { get { return LanguageDic["Comm_Key4196"]; } }
        public static ComponentResourceKey Comm_Key4197 { get { return LanguageDic["Comm_Key4197"]; } }
        public static ComponentResourceKey Comm_Key4198 { get { return LanguageDic["Comm_Key4198"]; } }
        public static ComponentResourceKey Comm_Key4199 { get { return LanguageDic["Comm_Key4199"]; } }
        /// <summary>
        /// Copying the pattern for a new line needs two matching edits: the suffix in the property
        /// name and the same suffix inside the quoted string. The compiler catches a duplicated
        /// property name but not a duplicated or mistyped string. A line naming Comm_Key4200 while
        /// quoting "Comm_Key4201" would compile and quietly return the wrong entry.
        /// </summary>
        public static ComponentResourceKey Comm_Key4200 { get { return LanguageDic["Comm_Key4200"]; } }
        public static ComponentResourceKey Comm_Key4201 { get { return LanguageDic["Comm_Key4201"]; } }
        public static ComponentResourceKey Comm_Key4202 { get { return LanguageDic["Comm_Key4202"]; } }
        public static ComponentResourceKey Comm_Key4203 { get { return LanguageDic["Comm_Key4203"]; } }
        /// <summary>
        /// Every name here shares the Comm_Key prefix. A text search for "Comm_Key42" therefore
        /// finds both the properties 4200 to 4266 and their quoted strings, which is a quick way to
        /// check that each pair still matches.
        /// </summary>
        public static ComponentResourceKey Comm_Key4204 { get { return LanguageDic["Comm_Key4204"]; } }
        public static ComponentResourceKey Comm_Key4205 { get { return LanguageDic["Comm_Key4205"]; } }
        public static ComponentResourceKey Comm_Key4206 { get { return LanguageDic["Comm_Key4206"]; } }
        public static ComponentResourceKey Comm_Key4207 { get { return LanguageDic["Comm_Key4207"]; } }
        public static ComponentResourceKey Comm_Key4208 { get { return LanguageDic["Comm_Key4208"]; } }
        public static ComponentResourceKey Comm_Key4209 { get { return LanguageDic["Comm_Key4209"]; } }
        public static ComponentResourceKey Comm_Key4210 { get { return LanguageDic["Comm_Key4210"]; } }
        public static ComponentResourceKey Comm_Key4211 { get { return LanguageDic["Comm_Key4211"]; } }
        public static ComponentResourceKey Comm_Key4212 { get { return LanguageDic["Comm_Key4212"]; } }
        public static ComponentResourceKey Comm_Key4213 { get { return LanguageDic["Comm_Key4213"]; } }
        /// <summary>
        /// The getter has no side effects: it does not write to LanguageDic, log anything or cache
        /// a result. Calling it repeatedly, or from a binding that re-evaluates, changes no state.
        /// </summary>
        public static ComponentResourceKey Comm_Key4214 { get { return LanguageDic["Comm_Key4214"]; } }
        public static ComponentResourceKey Comm_Key4215 { get { return LanguageDic["Comm_Key4215"]; } }
        public static ComponentResourceKey Comm_Key4216 { get { return LanguageDic["Comm_Key4216"]; } }
        public static ComponentResourceKey Comm_Key4217 { get { return LanguageDic["Comm_Key4217"]; } }
        public static ComponentResourceKey Comm_Key4218 { get { return LanguageDic["Comm_Key4218"]; } }
        public static ComponentResourceKey Comm_Key4219 { get { return LanguageDic["Comm_Key4219"]; } }
        public static ComponentResourceKey Comm_Key4220 { get { return LanguageDic["Comm_Key4220"]; } }
        public static ComponentResourceKey Comm_Key4221 { get { return LanguageDic["Comm_Key4221"]; } }
        public static ComponentResourceKey Comm_Key4222 { get { return LanguageDic["Comm_Key4222"]; } }
        public static ComponentResourceKey Comm_Key4223 { get { return LanguageDic["Comm_Key4223"]; } }
        public static ComponentResourceKey Comm_Key4224 { get { return LanguageDic["Comm_Key4224"]; } }
        public static ComponentResourceKey Comm_Key4225 { get { return LanguageDic["Comm_Key4225"]; } }
        public static ComponentResourceKey Comm_Key4226 { get { return LanguageDic["Comm_Key4226"]; } }
        public static ComponentResourceKey Comm_Key4227 { get { return LanguageDic["Comm_Key4227"]; } }
        public static ComponentResourceKey Comm_Key4228 { get { return LanguageDic["Comm_Key4228"]; } }
        public static ComponentResourceKey Comm_Key4229 { get { return LanguageDic["Comm_Key4229"]; } }
        public static ComponentResourceKey Comm_Key4230 { get { return LanguageDic["Comm_Key4230"]; } }
        public static ComponentResourceKey Comm_Key4231 { get { return LanguageDic["Comm_Key4231"]; } }
        public static ComponentResourceKey Comm_Key4232 { get { return LanguageDic["Comm_Key4232"]; } }
        public static ComponentResourceKey Comm_Key4233 { get { return LanguageDic["Comm_Key4233"]; } }
        /// <summary>
        /// These are properties rather than constants, so they cannot appear in attribute
        /// arguments, switch case labels or other places that require compile-time constants. Code
        /// needing a fixed identifier there has to use the string "Comm_Key4234" directly.
        /// </summary>
        public static ComponentResourceKey Comm_Key4234 { get { return LanguageDic["Comm_Key4234"]; } }
        public static ComponentResourceKey Comm_Key4235 { get { return LanguageDic["Comm_Key4235"]; } }
        public static ComponentResourceKey Comm_Key4236 { get { return LanguageDic["Comm_Key4236"]; } }
        public static ComponentResourceKey Comm_Key4237 { get { return LanguageDic["Comm_Key4237"]; } }
        public static ComponentResourceKey Comm_Key4238 { get { return LanguageDic["Comm_Key4238"]; } }
        public static ComponentResourceKey Comm_Key4239 { get { return LanguageDic["Comm_Key4239"]; } }
        public static ComponentResourceKey Comm_Key4240 { get { return LanguageDic["Comm_Key4240"]; } }
        public static ComponentResourceKey Comm_Key4241 { get { return LanguageDic["Comm_Key4241"]; } }
        public static ComponentResourceKey Comm_Key4242 { get { return LanguageDic["Comm_Key4242"]; } }
        public static ComponentResourceKey Comm_Key4243 { get { return LanguageDic["Comm_Key4243"]; } }
        public static ComponentResourceKey Comm_Key4244 { get { return LanguageDic["Comm_Key4244"]; } }
        public static ComponentResourceKey Comm_Key4245 { get { return LanguageDic["Comm_Key4245"]; } }
        public static ComponentResourceKey Comm_Key4246 { get { return LanguageDic["Comm_Key4246"]; } }
        public static ComponentResourceKey Comm_Key4247 { get { return LanguageDic["Comm_Key4247"]; } }
        public static ComponentResourceKey Comm_Key4248 { get { return LanguageDic["Comm_Key4248"]; } }
        public static ComponentResourceKey Comm_Key4249 { get { return LanguageDic["Comm_Key4249"]; } }
        /// <summary>
        /// All parts of the partial CommKey class compile into a single type. Declaring
        /// Comm_Key4250 a second time in any part is a compile error, which keeps each name unique
        /// across the whole class.
        /// </summary>
        public static ComponentResourceKey Comm_Key4250 { get { return LanguageDic["Comm_Key4250"]; } }
        public static ComponentResourceKey Comm_Key4251 { get { return LanguageDic["Comm_Key4251"]; } }
        public static ComponentResourceKey Comm_Key4252 { get { return LanguageDic["Comm_Key4252"]; } }
        public static ComponentResourceKey Comm_Key4253 { get { return LanguageDic["Comm_Key4253"]; } }
        public static ComponentResourceKey Comm_Key4254 { get { return LanguageDic["Comm_Key4254"]; } }
        public static ComponentResourceKey Comm_Key4255 { get { return LanguageDic["Comm_Key4255"]; } }
        public static ComponentResourceKey Comm_Key4256 { get { return LanguageDic["Comm_Key4256"]; } }
        public static ComponentResourceKey Comm_Key4257 { get { return LanguageDic["Comm_Key4257"]; } }
        /// <summary>
        /// Removing a property from this list does not remove its LanguageDic entry, and removing
        /// the entry does not remove the property. The two sets stay in step only through the
        /// matching strings.
        /// </summary>
        public static ComponentResourceKey Comm_Key4258 { get { return LanguageDic["Comm_Key4258"]; } }
        public static ComponentResourceKey Comm_Key4259 { get { return LanguageDic["Comm_Key4259"]; } }
        public static ComponentResourceKey Comm_Key4260 { get { return LanguageDic["Comm_Key4260"]; } }
        public static ComponentResourceKey Comm_Key4261 { get { return LanguageDic["Comm_Key4261"]; } }
        public static ComponentResourceKey Comm_Key4262 { get { return LanguageDic["Comm_Key4262"]; } }
        public static ComponentResourceKey Comm_Key4263 { get { return LanguageDic["Comm_Key4263"]; } }
        public static ComponentResourceKey Comm_Key4264 { get { return LanguageDic["Comm_Key4264"]; } }
        public static ComponentResourceKey Comm_Key4265 { get { return LanguageDic["Comm_Key4265"]; } }
        /// <summary>
        /// This is the highest key in this part, closing the range that begins at Comm_Key4043. The
        /// range holds 4266 − 4043 + 1 = 224 properties, one for each suffix with no gaps, so any
        /// suffix in the range has exactly one property here.
        /// </summary>
        public static ComponentResourceKey Comm_Key4266 { get { return LanguageDic["Comm_Key4266"]; } }
    }
}
