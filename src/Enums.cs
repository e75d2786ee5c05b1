// Top-level enums. Where a value is cast to or from an int (data codes, saves, scene and
// sprite indices) the numbers are fixed and must not change.

public enum eGameEndType
{
	InterviewFail = 1,
	NotWork = 2,
	NoWork = 3,
	NoAnswer = 4,
	InternFail = 5,
	ContractEmployeeFail = 6,
	PromotionFail = 7,
	OverWork = 8,
	JuniorEmployeeNoWork = 9,
	CompanyFold = 10,
	CompanySecretSpill = 11,
	LongTimeNoSee = 12,
	WorkMistake = 13,
	AdventureFail = 14,
	TwoJob = 15,
	EarlyLeaveWork = 16,
	VolunteeredRetirement = 17,
	LowRankEmployeeAnger = 18,
	EventStoryFail = 19,
}

public enum eSubGrade
{
	None = 0,
	SalaryThief = 1,
	PartTimeJobKing = 2,
	Angel = 3,
	Devil = 4,
}

// The same numbering as PlayerInfo.grade.
public enum eGrade
{
	None = 0,
	Intern = 1,
	ContractEmployee = 2,
	Employee = 3,
	AssistantManager = 4,
	Manager = 5,
	DeputyGeneralManager = 6,
	GeneralManager = 7,
	Director = 8,
	ManagingDirector = 9,
	SeniorManagingDirector = 10,
	VicePresident = 11,
	Employer = 12,
}

public enum eRankType
{
	HighRank = 1,
	LowRank = 2,
	Equal = 3,
}

public enum eOkRewardType
{
	None = 0,
	PromotionPercentUp,
	PlusMoney,
	MinusMoney,
	NoSalaryToPromotion,
	PlusHP,
	MinusHP,
	BuyCar,
	GetMarried,
	BuyHouse,
	BuyLotto,
	StudentLoan,
	GoodIconSNS,
	GoodIconReview,
	MotherLuxuryBag,
	PromotionPercentDown,
	ExpUp,
	GoodIconBonus,
	GoToFaceBook,
	GoToObleFen,
}

public enum eCancelRewardType
{
	None = 0,
	PromotionPercentDown,
	PlusMoney,
	MinusMoney,
	GameEnd,
	PromotionPercentZero,
	MinusHP,
	PromotionPercentUp,
}

public enum eSubGradeRewardType
{
	None = 0,
	PromotionPercentUp = 1,
	PromotionPercentDown = 2,
	SeverancePayDouble = 3,
	PartTimeJobRewardUp = 4,
	RewardMoneyUp = 5,
}

public enum eCharacterClassType
{
	Class1 = 1,
	Class2 = 2,
	Class3 = 3,
	Class4 = 4,
	Class5 = 5,
}

public enum eEffectSoundType
{
	Burning,
	ButtonOk,
	CameraClick,
	Coin1,
	Coin2,
	Coin3,
	EmergencyIcon,
	EmployerAppear,
	EventIcon,
	HelpIcon,
	MenuClick,
	PopupClose,
	PopupOpen,
	PromotionFail,
	PromotionSuccess,
	SleepIcon,
	TitleEffect01,
	TitleEffect02,
	TopButtonClick,
	Typing,
}

// Scene indices for Application.LoadLevel; the names equal the scene names. Cutscene goes
// through the loader scene.
public enum eSceneType
{
	StartMenu = 0,
	Opening = 1,
	Loading = 2,
	GameMain = 3,
	Cutscene = 2,
}

// Opening and Promotion are scene numbers for the loader; FailPopup is a tutorial page.
public enum eSceneViewType
{
	Opening = 1,
	Promotion = 3,
	FailPopup = 8,
}

public enum eUpgradeButtonType
{
	Adventure,
	Work,
	Talking,
	Health,
	LeaderShip,
}

// The upgrade types are the type codes of the upgrade data tables.
public enum eUpgradeWorkType
{
	UpgradeWorkAbility = 1,
	UpgradeTouchWorkAbility = 2,
	ReducedHelpMaxTime = 3,
}

public enum eUpgradeTalkingType
{
	UpgradePromotionPercent = 1,
	UpgradeAddSalary = 2,
	UpgradeAddExp = 3,
	UpgradeLowRankWorkAbility = 4,
}

public enum eUpgradeHPType
{
	UpgradeHP = 1,
	UpgradeHPChargeQuantity = 2,
}

public enum eUpgradeLeaderShipType
{
	UpgradeHP = 1,
	UpgradeLowRankMoney = 2,
	UpgradeLowRankExp = 3,
}

public enum eWeatherType
{
	Rain,
	Blossom,
	FallFoliage,
	Snow,
}

public enum ePopupADType
{
	None,
	Retirement,
	PartTimeJob,
	Adventure,
}

// Shop item indices in the shop table.
public enum ShopType
{
	NoAD = 1,
	DoubleSeverancePay = 2,
}
