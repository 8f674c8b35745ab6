<SpecDriven spec="SS300" />
