/*
 * Exposes 224 read-only static properties, Comm_Key4267 through Comm_Key4490, and each one returns
 * the ComponentResourceKey stored in LanguageDic under a string equal to that property's own name.
 * No property keeps state of its own. Every get does a fresh indexer lookup, so the value seen
 * depends only on what LanguageDic holds at the moment of the call, and nothing here ever writes
 * to it. Callers get names the compiler checks instead of raw string keys, while the mapping from
 * name to key lives in LanguageDic. ComponentResourceKey is the WPF key type for finding entries
 * in resource dictionaries, so the returned object serves as a key for a resource lookup, not as
 * the resource value itself.
 */
using System.Collections.Generic;
using System.Windows;

namespace Selnetix.Language
{
    public static partial class CommKey
    {
        /// <summary>
        /// Every property in this file has the same shape: a getter only, no setter and no backing
        /// field, and an index string that must match the property name character for character.
        /// The compiler does not check that match, so a mistyped literal still compiles and quietly
        /// reads a different entry or an absent one.
        /// </summary>
        public static ComponentResourceKey Comm_Key4267
        {
            // The lookup runs on each access rather than once, so if LanguageDic is replaced or
            // its entries change, later reads of Comm_Key4267 see the new key with no change in
            // this file. LanguageDic's indexer, not this getter, decides what happens when the
            // "Comm_Key4267" entry is absent.
            get { return LanguageDic["Comm_Key4267"]; }
        }
        public static ComponentResourceKey Comm_Key4268
        {
            get { return LanguageDic["Comm_Key4268"]; }
        }
        public static ComponentResourceKey Comm_Key4269
        {
            get { return LanguageDic["Comm_Key4269"]; }
        }
        public static ComponentResourceKey Comm_Key4270
        {
            get { return LanguageDic["Comm_Key4270"]; }
        }
        public static ComponentResourceKey Comm_Key4271
        {
            get { return LanguageDic["Comm_Key4271"]; }
        }
        public static ComponentResourceKey Comm_Key4272
        {
            get { return LanguageDic["Comm_Key4272"]; }
        }
        public static ComponentResourceKey Comm_Key4273
        {
            get { return LanguageDic["Comm_Key4273"]; }
        }
        public static ComponentResourceKey Comm_Key4274
        {
            get { return LanguageDic["Comm_Key4274"]; }
        }
        public static ComponentResourceKey Comm_Key4275
        {
            get { return LanguageDic["Comm_Key4275"]; }
        }
        public static ComponentResourceKey Comm_Key4276
        {
            get { return LanguageDic["Comm_Key4276"]; }
        }
        public static ComponentResourceKey Comm_Key4277
        {
            get { return LanguageDic["Comm_Key4277"]; }
        }
        public static ComponentResourceKey Comm_Key4278
        {
            get { return LanguageDic["Comm_Key4278"]; }
        }
        public static ComponentResourceKey Comm_Key4279
        {
            get { return LanguageDic["Comm_Key4279"]; }
        }
        public static ComponentResourceKey Comm_Key4280
        {
            get { return LanguageDic["Comm_Key4280"]; }
        }
        public static ComponentResourceKey Comm_Key4281
        {
            get { return LanguageDic["Comm_Key4281"]; }
        }
        public static ComponentResourceKey Comm_Key4282
        {
            get { return LanguageDic["Comm_Key4282"]; }
        }
        public static ComponentResourceKey Comm_Key4283
        {
            get { return LanguageDic["Comm_Key4283"]; }
        }
        public static ComponentResourceKey Comm_Key4284
        {
            get { return LanguageDic["Comm_Key4284"]; }
        }
        public static ComponentResourceKey Comm_Key4285
        {
            get { return LanguageDic["Comm_Key4285"]; }
        }
        public static ComponentResourceKey Comm_Key4286
        {
            get { return LanguageDic["Comm_Key4286"]; }
        }
        public static ComponentResourceKey Comm_Key4287
        {
            get { return LanguageDic["Comm_Key4287"]; }
        }
        public static ComponentResourceKey Comm_Key4288
        {
            get { return LanguageDic["Comm_Key4288"]; }
        }
        public static ComponentResourceKey Comm_Key4289
        {
            get { return LanguageDic["Comm_Key4289"]; }
        }
        public static ComponentResourceKey Comm_Key4290
        {
            get { return LanguageDic["Comm_Key4290"]; }
        }
        public static ComponentResourceKey Comm_Key4291
        {
            get { return LanguageDic["Comm_Key4291"]; }
        }
        public static ComponentResourceKey Comm_Key4292
        {
            get { return LanguageDic["Comm_Key4292"]; }
        }
        public static ComponentResourceKey Comm_Key4293
        {
            get { return LanguageDic["Comm_Key4293"]; }
        }
        public static ComponentResourceKey Comm_Key4294
        {
            get { return LanguageDic["Comm_Key4294"]; }
        }
        public static ComponentResourceKey Comm_Key4295
        {
            get { return LanguageDic["Comm_Key4295"]; }
        }
        public static ComponentResourceKey Comm_Key4296
        {
            get { return LanguageDic["Comm_Key4296"]; }
        }
        public static ComponentResourceKey Comm_Key4297
        {
            get { return LanguageDic["Comm_Key4297"]; }
        }
        public static ComponentResourceKey Comm_Key4298
        {
            get { return LanguageDic["Comm_Key4298"]; }
        }
        public static ComponentResourceKey Comm_Key4299
        {
            get { return LanguageDic["Comm_Key4299"]; }
        }
        /// <summary>
        /// Worked example of the naming rule: Comm_Key4300 indexes with "Comm_Key4300", so in each
        /// pair here the numeric suffix of the property and of the string literal are the same.
        /// Renaming only one of them breaks that pairing, and renaming the property alone changes
        /// the public name callers bind to while the entry read stays the same.
        /// </summary>
        public static ComponentResourceKey Comm_Key4300
        {
            get { return LanguageDic["Comm_Key4300"]; }
        }
        public static ComponentResourceKey Comm_Key4301
        {
            get { return LanguageDic["Comm_Key4301"]; }
        }
        public static ComponentResourceKey Comm_Key4302
        {
            get { return LanguageDic["Comm_Key4302"]; }
        }
        public static ComponentResourceKey Comm_Key4303
        {
            get { return LanguageDic["Comm_Key4303"]; }
        }
        public static ComponentResourceKey Comm_Key4304
        {
            get { return LanguageDic["Comm_Key4304"]; }
        }
        public static ComponentResourceKey Comm_Key4305
        {
            get { return LanguageDic["Comm_Key4305"]; }
        }
        public static ComponentResourceKey Comm_Key4306
        {
            get { return LanguageDic["Comm_Key4306"]; }
        }
        public static ComponentResourceKey Comm_Key4307
        {
            get { return LanguageDic["Comm_Key4307"]; }
        }
        public static ComponentResourceKey Comm_Key4308
        {
            get { return LanguageDic["Comm_Key4308"]; }
        }
        public static ComponentResourceKey Comm_Key4309
        {
            get { return LanguageDic["Comm_Key4309"]; }
        }
        public static ComponentResourceKey Comm_Key4310
        {
            get { return LanguageDic["Comm_Key4310"]; }
        }
        public static ComponentResourceKey Comm_Key4311
        {
            get { return LanguageDic["Comm_Key4311"]; }
        }
        public static ComponentResourceKey Comm_Key4312
        {
            get { return LanguageDic["Comm_Key4312"]; }
        }
        public static ComponentResourceKey Comm_Key4313
        {
            get { return LanguageDic["Comm_Key4313"]; }
        }
        public static ComponentResourceKey Comm_Key4314
        {
            get { return LanguageDic["Comm_Key4314"]; }
        }
        public static ComponentResourceKey Comm_Key4315
        {
            get { return LanguageDic["Comm_Key4315"]; }
        }
        public static ComponentResourceKey Comm_Key4316
        {
            get { return LanguageDic["Comm_Key4316"]; }
        }
        public static ComponentResourceKey Comm_Key4317
        {
            get { return LanguageDic["Comm_Key4317"]; }
        }
        public static ComponentResourceKey Comm_Key4318
        {
            get { return LanguageDic["Comm_Key4318"]; }
        }
        public static ComponentResourceKey Comm_Key4319
        {
            get { return LanguageDic["Comm_Key4319"]; }
        }
        public static ComponentResourceKey Comm_Key4320
        {
            get { return LanguageDic["Comm_Key4320"]; }
        }
        public static ComponentResourceKey Comm_Key4321
        {
            get { return LanguageDic["Comm_Key4321"]; }
        }
        public static ComponentResourceKey Comm_Key4322
        {
            get { return LanguageDic["Comm_Key4322"]; }
        }
        public static ComponentResourceKey Comm_Key4323
        {
            get { return LanguageDic["Comm_Key4323"]; }
        }
        public static ComponentResourceKey Comm_Key4324
        {
            get { return LanguageDic["Comm_Key4324"]; }
        }
        public static ComponentResourceKey Comm_Key4325
        {
            get { return LanguageDic["Comm_Key4325"]; }
        }
        public static ComponentResourceKey Comm_Key4326
        {
            get { return LanguageDic["Comm_Key4326"]; }
        }
        public static ComponentResourceKey Comm_Key4327
        {
            get { return LanguageDic["Comm_Key4327"]; }
        }
        public static ComponentResourceKey Comm_Key4328
        {
            get { return LanguageDic["Comm_Key4328"]; }
        }
        public static ComponentResourceKey Comm_Key4329
        {
            get { return LanguageDic["Comm_Key4329"]; }
        }
        public static ComponentResourceKey Comm_Key4330
        {
            get { return LanguageDic["Comm_Key4330"]; }
        }
        public static ComponentResourceKey Comm_Key4331
        {
            get { return LanguageDic["Comm_Key4331"]; }
        }
        public static ComponentResourceKey Comm_Key4332
        {
            get { return LanguageDic["Comm_Key4332"]; }
        }
        public static ComponentResourceKey Comm_Key4333
        {
            get { return LanguageDic["Comm_Key4333"]; }
        }
        public static ComponentResourceKey Comm_Key4334
        {
            get { return LanguageDic["Comm_Key4334"]; }
        }
        public static ComponentResourceKey Comm_Key4335
        {
            get { return LanguageDic["Comm_Key4335"]; }
        }
        public static ComponentResourceKey Comm_Key4336
        {
            get { return LanguageDic["Comm_Key4336"]; }
        }
        public static ComponentResourceKey Comm_Key4337
        {
            get { return LanguageDic["Comm_Key4337"]; }
        }
        public static ComponentResourceKey Comm_Key4338
        {
            get { return LanguageDic["Comm_Key4338"]; }
        }
        public static ComponentResourceKey Comm_Key4339
        {
            get { return LanguageDic["Comm_Key4339"]; }
        }
        public static ComponentResourceKey Comm_Key4340
        {
            get { return LanguageDic["Comm_Key4340"]; }
        }
        public static ComponentResourceKey Comm_Key4341
        {
            get { return LanguageDic["Comm_Key4341"]; }
        }
        public static ComponentResourceKey Comm_Key4342
        {
            get { return LanguageDic["Comm_Key4342"]; }
        }
        public static ComponentResourceKey Comm_Key4343
        {
            get { return LanguageDic["Comm_Key4343"]; }
        }
        public static ComponentResourceKey Comm_Key4344
        {
            get { return LanguageDic["Comm_Key4344"]; }
        }
        public static ComponentResourceKey Comm_Key4345
        {
            get { return LanguageDic["Comm_Key4345"]; }
        }
        public static ComponentResourceKey Comm_Key4346
        {
            get { return LanguageDic["Comm_Key4346"]; }
        }
        public static ComponentResourceKey Comm_Key4347
        {
            get { return LanguageDic["Comm_Key4347"]; }
        }
        public static ComponentResourceKey Comm_Key4348
        {
            get { return LanguageDic["Comm_Key4348"]; }
        }
        public static ComponentResourceKey Comm_Key4349
        {
            get { return LanguageDic["Comm_Key4349"]; }
        }
        public static ComponentResourceKey Comm_Key4350
        {
            get { return LanguageDic["Comm_Key4350"]; }
        }
        public static ComponentResourceKey Comm_Key4351
        {
            get { return LanguageDic["Comm_Key4351"]; }
        }
        public static ComponentResourceKey Comm_Key4352
        {
            get { return LanguageDic["Comm_Key4352"]; }
        }
        public static ComponentResourceKey Comm_Key4353
        {
            get { return LanguageDic["Comm_Key4353"]; }
        }
        public static ComponentResourceKey Comm_Key4354
        {
            get { return LanguageDic["Comm_Key4354"]; }
        }
        public static ComponentResourceKey Comm_Key4355
        {
            get { return LanguageDic["Comm_Key4355"]; }
        }
        public static ComponentResourceKey Comm_Key4356
        {
            get { return LanguageDic["Comm_Key4356"]; }
        }
        public static ComponentResourceKey Comm_Key4357
        {
            get { return LanguageDic["Comm_Key4357"]; }
        }
        public static ComponentResourceKey Comm_Key4358
        {
            get { return LanguageDic["Comm_Key4358"]; }
        }
        public static ComponentResourceKey Comm_Key4359
        {
            get { return LanguageDic["Comm_Key4359"]; }
        }
        public static ComponentResourceKey Comm_Key4360
        {
            get { return LanguageDic["Comm_Key4360"]; }
        }
        public static ComponentResourceKey Comm_Key4361
        {
            get { return LanguageDic["Comm_Key4361"]; }
        }
        public static ComponentResourceKey Comm_Key4362
        {
            get { return LanguageDic["Comm_Key4362"]; }
        }
        public static ComponentResourceKey Comm_Key4363
        {
            get { return LanguageDic["Comm_Key4363"]; }
        }
        public static ComponentResourceKey Comm_Key4364
        {
            get { return LanguageDic["Comm_Key4364"]; }
        }
        public static ComponentResourceKey Comm_Key4365
        {
            get { return LanguageDic["Comm_Key4365"]; }
        }
        public static ComponentResourceKey Comm_Key4366
        {
            get { return LanguageDic["Comm_Key4366"]; }
        }
        public static ComponentResourceKey Comm_Key4367
        {
            get { return LanguageDic["Comm_Key4367"]; }
        }
        public static ComponentResourceKey Comm_Key4368
        {
            get { return LanguageDic["Comm_Key4368"]; }
        }
        public static ComponentResourceKey Comm_Key4369
        {
            get { return LanguageDic["Comm_Key4369"]; }
        }
        public static ComponentResourceKey Comm_Key4370
        {
            get { return LanguageDic["Comm_Key4370"]; }
        }
        public static ComponentResourceKey Comm_Key4371
        {
            get { return LanguageDic["Comm_Key4371"]; }
        }
        public static ComponentResourceKey Comm_Key4372
        {
            get { return LanguageDic["Comm_Key4372"]; }
        }
        public static ComponentResourceKey Comm_Key4373
        {
            get { return LanguageDic["Comm_Key4373"]; }
        }
        public static ComponentResourceKey Comm_Key4374
        {
            get { return LanguageDic["Comm_Key4374"]; }
        }
        public static ComponentResourceKey Comm_Key4375
        {
            get { return LanguageDic["Comm_Key4375"]; }
        }
        public static ComponentResourceKey Comm_Key4376
        {
            get { return LanguageDic["Comm_Key4376"]; }
        }
        public static ComponentResourceKey Comm_Key4377
        {
            get { return LanguageDic["Comm_Key4377"]; }
        }
        public static ComponentResourceKey Comm_Key4378
        {
            get { return LanguageDic["Comm_Key4378"]; }
        }
        public static ComponentResourceKey Comm_Key4379
        {
            get { return LanguageDic["Comm_Key4379"]; }
        }
        public static ComponentResourceKey Comm_Key4380
        {
            get { return LanguageDic["Comm_Key4380"]; }
        }
        public static ComponentResourceKey Comm_Key4381
        {
            get { return LanguageDic["Comm_Key4381"]; }
        }
        public static ComponentResourceKey Comm_Key4382
        {
            get { return LanguageDic["Comm_Key4382"]; }
        }
        public static ComponentResourceKey Comm_Key4383
        {
            get { return LanguageDic["Comm_Key4383"]; }
        }
        public static ComponentResourceKey Comm_Key4384
        {
            get { return LanguageDic["Comm_Key4384"]; }
        }
        public static ComponentResourceKey Comm_Key4385
        {
            get { return LanguageDic["Comm_Key4385"]; }
        }
        public static ComponentResourceKey Comm_Key4386
        {
            get { return LanguageDic["Comm_Key4386"]; }
        }
        public static ComponentResourceKey Comm_Key4387
        {
            get { return LanguageDic["Comm_Key4387"]; }
        }
        public static ComponentResourceKey Comm_Key4388
        {
            get { return LanguageDic["Comm_Key4388"]; }
        }
        public static ComponentResourceKey Comm_Key4389
        {
            get { return LanguageDic["Comm_Key4389"]; }
        }
        public static ComponentResourceKey Comm_Key4390
        {
            get { return LanguageDic["Comm_Key4390"]; }
        }
        public static ComponentResourceKey Comm_Key4391
        {
            get { return LanguageDic["Comm_Key4391"]; }
        }
        public static ComponentResourceKey Comm_Key4392
        {
            get { return LanguageDic["Comm_Key4392"]; }
        }
        public static ComponentResourceKey Comm_Key4393
        {
            get { return LanguageDic["Comm_Key4393"]; }
        }
        public static ComponentResourceKey Comm_Key4394
        {
            get { return LanguageDic["Comm_Key4394"]; }
        }
        public static ComponentResourceKey Comm_Key4395
        {
            get { return LanguageDic["Comm_Key4395"]; }
        }
        public static ComponentResourceKey Comm_Key4396
        {
            get { return LanguageDic["Comm_Key4396"]; }
        }
        public static ComponentResourceKey Comm_Key4397
        {
            get { return LanguageDic["Comm_Key4397"]; }
        }
        public static ComponentResourceKey Comm_Key4398
        {
            get { return LanguageDic["Comm_Key4398"]; }
        }
        public static ComponentResourceKey Comm_Key4399
        {
            get { return LanguageDic["Comm_Key4399"]; }
        }
        /// <summary>
        /// Because the properties are static, they are reached through the type, as in
        /// CommKey.Comm_Key4400, with no instance to create. Because CommKey is a static partial
        /// class, all of its parts compile into one class, so the LanguageDic these getters index
        /// is that class's single member, shared by every property.
        /// </summary>
        public static ComponentResourceKey Comm_Key4400
        {
            get { return LanguageDic["Comm_Key4400"]; }
        }
        public static ComponentResourceKey Comm_Key4401
        {
            get { return LanguageDic["Comm_Key4401"]; }
        }
        public static ComponentResourceKey Comm_Key4402
        {
            get { return LanguageDic["Comm_Key4402"]; }
        }
        public static ComponentResourceKey Comm_Key4403
        {
            get { return LanguageDic["Comm_Key4403"]; }
        }
        public static ComponentResourceKey Comm_Key4404
        {
            get { return LanguageDic["Comm_Key4404"]; }
        }
        public static ComponentResourceKey Comm_Key4405
        {
            get { return LanguageDic["Comm_Key4405"]; }
        }
        public static ComponentResourceKey Comm_Key4406
        {
            get { return LanguageDic["Comm_Key4406"]; }
        }
        public static ComponentResourceKey Comm_Key4407
        {
            get { return LanguageDic["Comm_Key4407"]; }
        }
        public static ComponentResourceKey Comm_Key4408
        {
            get { return LanguageDic["Comm_Key4408"]; }
        }
        public static ComponentResourceKey Comm_Key4409
        {
            get { return LanguageDic["Comm_Key4409"]; }
        }
        public static ComponentResourceKey Comm_Key4410
        {
            get { return LanguageDic["Comm_Key4410"]; }
        }
        public static ComponentResourceKey Comm_Key4411
        {
            get { return LanguageDic["Comm_Key4411"]; }
        }
        public static ComponentResourceKey Comm_Key4412
        {
            get { return LanguageDic["Comm_Key4412"]; }
        }
        public static ComponentResourceKey Comm_Key4413
        {
            get { return LanguageDic["Comm_Key4413"]; }
        }
        public static ComponentResourceKey Comm_Key4414
        {
            get { return LanguageDic["Comm_Key4414"]; }
        }
        public static ComponentResourceKey Comm_Key4415
        {
            get { return LanguageDic["Comm_Key4415"]; }
        }
        public static ComponentResourceKey Comm_Key4416
        {
            get { return LanguageDic["Comm_Key4416"]; }
        }
        public static ComponentResourceKey Comm_Key4417
        {
            get { return LanguageDic["Comm_Key4417"]; }
        }
        public static ComponentResourceKey Comm_Key4418
        {
            get { return LanguageDic["Comm_Key4418"]; }
        }
        public static ComponentResourceKey Comm_Key4419
        {
            get { return LanguageDic["Comm_Key4419"]; }
        }
        public static ComponentResourceKey Comm_Key4420
        {
            get { return LanguageDic["Comm_Key4420"]; }
        }
        public static ComponentResourceKey Comm_Key4421
        {
            get { return LanguageDic["Comm_Key4421"]; }
        }
        public static ComponentResourceKey Comm_Key4422
        {
            get { return LanguageDic["Comm_Key4422"]; }
        }
        public static ComponentResourceKey Comm_Key4423
        {
            get { return LanguageDic["Comm_Key4423"]; }
        }
        public static ComponentResourceKey Comm_Key4424
        {
            get { return LanguageDic["Comm_Key4424"]; }
        }
        public static ComponentResourceKey Comm_Key4425
        {
            get { return LanguageDic["Comm_Key4425"]; }
        }
        public static ComponentResourceKey Comm_Key4426
        {
            get { return LanguageDic["Comm_Key4426"]; }
        }
        public static ComponentResourceKey Comm_Key4427
        {
            get { return LanguageDic["Comm_Key4427"]; }
        }
        public static ComponentResourceKey Comm_Key4428
        {
            get { return LanguageDic["Comm_Key4428"]; }
        }
        public static ComponentResourceKey Comm_Key4429
        {
            get { return LanguageDic["Comm_Key4429"]; }
        }
        public static ComponentResourceKey Comm_Key4430
        {
            get { return LanguageDic["Comm_Key4430"]; }
        }
        public static ComponentResourceKey Comm_Key4431
        {
            get { return LanguageDic["Comm_Key4431"]; }
        }
        public static ComponentResourceKey Comm_Key4432
        {
            get { return LanguageDic["Comm_Key4432"]; }
        }
        public static ComponentResourceKey Comm_Key4433
        {
            get { return LanguageDic["Comm_Key4433"]; }
        }
        public static ComponentResourceKey Comm_Key4434
        {
            get { return LanguageDic["Comm_Key4434"]; }
        }
        public static ComponentResourceKey Comm_Key4435
        {
            get { return LanguageDic["Comm_Key4435"]; }
        }
        public static ComponentResourceKey Comm_Key4436
        {
            get { return LanguageDic["Comm_Key4436"]; }
        }
        public static ComponentResourceKey Comm_Key4437
        {
            get { return LanguageDic["Comm_Key4437"]; }
        }
        public static ComponentResourceKey Comm_Key4438
        {
            get { return LanguageDic["Comm_Key4438"]; }
        }
        public static ComponentResourceKey Comm_Key4439
        {
            get { return LanguageDic["Comm_Key4439"]; }
        }
        public static ComponentResourceKey Comm_Key4440
        {
            get { return LanguageDic["Comm_Key4440"]; }
        }
        public static ComponentResourceKey Comm_Key4441
        {
            get { return LanguageDic["Comm_Key4441"]; }
        }
        public static ComponentResourceKey Comm_Key4442
        {
            get { return LanguageDic["Comm_Key4442"]; }
        }
        public static ComponentResourceKey Comm_Key4443
        {
            get { return LanguageDic["Comm_Key4443"]; }
        }
        public static ComponentResourceKey Comm_Key4444
        {
            get { return LanguageDic["Comm_Key4444"]; }
        }
        public static ComponentResourceKey Comm_Key4445
        {
            get { return LanguageDic["Comm_Key4445"]; }
        }
        public static ComponentResourceKey Comm_Key4446
        {
            get { return LanguageDic["Comm_Key4446"]; }
        }
        public static ComponentResourceKey Comm_Key4447
        {
            get { return LanguageDic["Comm_Key4447"]; }
        }
        public static ComponentResourceKey Comm_Key4448
        {
            get { return LanguageDic["Comm_Key4448"]; }
        }
        public static ComponentResourceKey Comm_Key4449
        {
            get { return LanguageDic["Comm_Key4449"]; }
        }
        public static ComponentResourceKey Comm_Key4450
        {
            get { return LanguageDic["Comm_Key4450"]; }
        }
        public static ComponentResourceKey Comm_Key4451
        {
            get { return LanguageDic["Comm_Key4451"]; }
        }
        public static ComponentResourceKey Comm_Key4452
        {
            get { return LanguageDic["Comm_Key4452"]; }
        }
        public static ComponentResourceKey Comm_Key4453
        {
            get { return LanguageDic["Comm_Key4453"]; }
        }
        public static ComponentResourceKey Comm_Key4454
        {
            get { return LanguageDic["Comm_Key4454"]; }
        }
        public static ComponentResourceKey Comm_Key4455
        {
            get { return LanguageDic["Comm_Key4455"]; }
        }
        public static ComponentResourceKey Comm_Key4456
        {
            get { return LanguageDic["Comm_Key4456"]; }
        }
        public static ComponentResourceKey Comm_Key4457
        {
            get { return LanguageDic["Comm_Key4457"]; }
        }
        public static ComponentResourceKey Comm_Key4458
        {
            get { return LanguageDic["Comm_Key4458"]; }
        }
        public static ComponentResourceKey Comm_Key4459
        {
            get { return LanguageDic["Comm_Key4459"]; }
        }
        public static ComponentResourceKey Comm_Key4460
        {
            get { return LanguageDic["Comm_Key4460"]; }
        }
        public static ComponentResourceKey Comm_Key4461
        {
            get { return LanguageDic["Comm_Key4461"]; }
        }
        public static ComponentResourceKey Comm_Key4462
        {
            get { return LanguageDic["Comm_Key4462"]; }
        }
        public static ComponentResourceKey Comm_Key4463
        {
            get { return LanguageDic["Comm_Key4463"]; }
        }
        public static ComponentResourceKey Comm_Key4464
        {
            get { return LanguageDic["Comm_Key4464"]; }
        }
        public static ComponentResourceKey Comm_Key4465
        {
            get { return LanguageDic["Comm_Key4465"]; }
        }
        public static ComponentResourceKey Comm_Key4466
        {
            get { return LanguageDic["Comm_Key4466"]; }
        }
        public static ComponentResourceKey Comm_Key4467
        {
            get { return LanguageDic["Comm_Key4467"]; }
        }
        public static ComponentResourceKey Comm_Key4468
        {
            get { return LanguageDic["Comm_Key4468"]; }
        }
        public static ComponentResourceKey Comm_Key4469
        {
            get { return LanguageDic["Comm_Key4469"]; }
        }
        public static ComponentResourceKey Comm_Key4470
        {
            get { return LanguageDic["Comm_Key4470"]; }
        }
        public static ComponentResourceKey Comm_Key4471
        {
            get { return LanguageDic["Comm_Key4471"]; }
        }
        public static ComponentResourceKey Comm_Key4472
        {
            get { return LanguageDic["Comm_Key4472"]; }
        }
        public static ComponentResourceKey Comm_Key4473
        {
            get { return LanguageDic["Comm_Key4473"]; }
        }
        public static ComponentResourceKey Comm_Key4474
        {
            get { return LanguageDic["Comm_Key4474"]; }
        }
        public static ComponentResourceKey Comm_Key4475
        {
            get { return LanguageDic["Comm_Key4475"]; }
        }
        public static ComponentResourceKey Comm_Key4476
        {
            get { return LanguageDic["Comm_Key4476"]; }
        }
        public static ComponentResourceKey Comm_Key4477
        {
            get { return LanguageDic["Comm_Key4477"]; }
        }
        public static ComponentResourceKey Comm_Key4478
        {
            get { return LanguageDic["Comm_Key4478"]; }
        }
        public static ComponentResourceKey Comm_Key4479
        {
            get { return LanguageDic["Comm_Key4479"]; }
        }
        public static ComponentResourceKey Comm_Key4480
        {
            get { return LanguageDic["Comm_Key4480"]; }
        }
        public static ComponentResourceKey Comm_Key4481
        {
            get { return LanguageDic["Comm_Key4481"]; }
        }
        public static ComponentResourceKey Comm_Key4482
        {
            get { return LanguageDic["Comm_Key4482"]; }
        }
        public static ComponentResourceKey Comm_Key4483
        {
            get { return LanguageDic["Comm_Key4483"]; }
        }
        public static ComponentResourceKey Comm_Key4484
        {
            get { return LanguageDic["Comm_Key4484"]; }
        }
        public static ComponentResourceKey Comm_Key4485
        {
            get { return LanguageDic["Comm_Key4485"]; }
        }
        public static ComponentResourceKey Comm_Key4486
        {
            get { return LanguageDic["Comm_Key4486"]; }
        }
        public static ComponentResourceKey Comm_Key4487
        {
            get { return LanguageDic["Comm_Key4487"]; }
        }
        public static ComponentResourceKey Comm_Key4488
        {
            get { return LanguageDic["Comm_Key4488"]; }
        }
        public static ComponentResourceKey Comm_Key4489
        {
            get { return LanguageDic["Comm_Key4489"]; }
        }
        /// <summary>
        /// Comm_Key4490 closes the unbroken run that began at Comm_Key4267: 4490 − 4267 + 1 = 224
        /// properties, one per number with no gaps or repeats, each in the same getter-only form. A
        /// new key in this run would follow the same pattern, with an index literal identical to
        /// its property name.
        /// </summary>
        public static ComponentResourceKey Comm_Key4490
        {
            get { return LanguageDic["Comm_Key4490"]; }
        }
    }
}
